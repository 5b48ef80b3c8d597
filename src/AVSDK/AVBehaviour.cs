using UnityEngine;

/// <summary>
/// Base behaviour of the SDK: OnInit once it starts, OnUpdate every frame.
/// </summary>
public class AVBehaviour : MonoBehaviour
{
	protected void Start()
	{
		OnInit();
	}

	protected void Update()
	{
		OnUpdate();
	}

	protected virtual void OnInit()
	{
	}

	protected virtual void OnUpdate()
	{
	}
}
