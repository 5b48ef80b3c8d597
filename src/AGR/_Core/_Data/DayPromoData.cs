/*
 * Tracks on how many separate calendar days a promotion has been claimed, up to dayAmount, and
 * persists that count with the date of the last claim. The count and timestamp are static, so
 * every DayPromoData instance shares them whatever its promoName. Call LoadData before
 * CheckNumberOfDaysCompleted, and SaveData afterwards for a counted day to be kept.
 */
using UnityEngine;
using System;

public class DayPromoData : MonoBehaviour
{
    public string promoName = "Football";
    public int dayAmount = 7;

    private static int m_NumberOfDaysCompleted = 0;
    private static DateTime m_CurrentTimeStamp;

    public void SaveData()
    {
        // The saved count is clamped, so a value above dayAmount is stored as dayAmount.
        PlayerData.SetIntSecure(promoName + "DaysCompleted", Mathf.Min(dayAmount, m_NumberOfDaysCompleted));
        PlayerPrefs.SetString(AVUtility.ScrambleStringFlip( promoName + "TimeStamp"), m_CurrentTimeStamp.ToString());
        PlayerPrefs.Save();
    }

    public void LoadData()
    {
        m_NumberOfDaysCompleted = PlayerData.GetIntSecure(promoName + "DaysCompleted");
        string p = PlayerPrefs.GetString(AVUtility.ScrambleStringFlip(promoName + "TimeStamp"), string.Empty);
		if(p != string.Empty)
		{
		    m_CurrentTimeStamp = DateTime.Parse(p);
		}
		else
		{
			// With no saved timestamp the minimum date is used, so the first check always counts a
			// day.
			m_CurrentTimeStamp = DateTime.MinValue;
			SaveData();
		}
    }

    public bool CheckNumberOfDaysCompleted()
    {
        if (m_NumberOfDaysCompleted < dayAmount)
        {
            if (m_NumberOfDaysCompleted == dayAmount - 1)
            {
                DateTime startTime;
                DateTime.TryParse(PlayerPrefs.GetString("AnalyticsStart" + promoName), out startTime);
                TimeSpan duration = DateTime.Now.Date.Subtract(startTime);
            }

            // If it's the first day, then store the start date
            if (m_NumberOfDaysCompleted <= 0)
            {
                PlayerPrefs.SetString("AnalyticsStart" + promoName, DateTime.Now.ToString());
                PlayerPrefs.Save();
            }

            // Compares dates only: a claim stamped earlier today returns false, one stamped on an
            // earlier day counts the day and returns true. The new stamp is kept in memory and is
            // not saved here.
            if (DateTime.Now.Date > m_CurrentTimeStamp.Date) // 1 day has passed since last one
            {
                m_NumberOfDaysCompleted++;
                m_CurrentTimeStamp = DateTime.Now.Date;
                return true;
            }
        }
        return false;
    }

    public int NumberDaysCompleted
    {
        get { return m_NumberOfDaysCompleted; }
    }

    public void PurchaseMade()
    {
        // Marks the promotion complete, so every later check returns false; the new count is not
        // saved here.
        m_NumberOfDaysCompleted = dayAmount;

		Flurry.TrackEvent("PurchaseMade (" + promoName + " Promo)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }
}
