// Stands in for the maker's AVMsgBox, the device's own message box: it stays open until the player answers (the host calls Answer), then calls back.
using System;
using System.Collections.Generic;

public enum AVMsgBoxType
{
	OK,
	YES_NO
}

public enum AVMsgBoxResponse
{
	YES,
	NO
}

public class AVMsgBox
{
	private class Box
	{
		public string Title;
		public string Message;
		public Action<AVMsgBoxResponse> Callback;
	}

	// Open boxes, the newest (the one on top) last.
	private static List<Box> m_Open = new List<Box>();

	public static void Show(string title, string msg)
	{
		Show(title, msg, AVMsgBoxType.OK, null);
	}

	public static void Show(string title, string msg, AVMsgBoxType type, Action<AVMsgBoxResponse> callback)
	{
		Box box = new Box();
		box.Title = title;
		box.Message = msg;
		box.Callback = callback;
		m_Open.Add(box);
	}

	public static bool IsShowingDialog()
	{
		return m_Open.Count > 0;
	}

	// For the host: the box on top, or null.
	public static string Title
	{
		get { return m_Open.Count > 0 ? m_Open[m_Open.Count - 1].Title : null; }
	}

	public static string Message
	{
		get { return m_Open.Count > 0 ? m_Open[m_Open.Count - 1].Message : null; }
	}

	// For the host: the player presses a button on the box on top; it closes and calls back.
	public static void Answer(AVMsgBoxResponse response)
	{
		if (m_Open.Count == 0)
		{
			return;
		}
		Box box = m_Open[m_Open.Count - 1];
		m_Open.RemoveAt(m_Open.Count - 1);
		if (box.Callback != null)
		{
			box.Callback(response);
		}
	}
}
