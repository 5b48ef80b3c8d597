using System;
using UnityEngine;

public enum AGEventType
{
	CharacterMultiplierOffset,
	DoubleGachaCharacterTokens,
	IAPSale,
	IncreaseGachaTokenChance,
	JackpotChanceIncrease,
	PastCharacterPurchase,
	Skin = CharacterMultiplierOffset	// GameData reads the character bonus under this name
}

/// <summary>
/// One day's event, shown by DailyEventPopup.
/// </summary>
public class AGEvent
{
	public AGEventType Type;
	public int ID;				// the character the event is about
	public int AmountOffset;	// added to the multiplier while running as that character
	public float Multiplier;	// on the jackpot's chance
	public string Name;
	public string Subtitle;
	public string Desc;
}

/// <summary>
/// The event of the day: Monday a character's multiplier bonus, Tuesday double mystery tokens,
/// Wednesday a better jackpot chance, Thursday a past character to buy, Friday more tokens on the run,
/// and the weekend's sale.
/// </summary>
public class AGDailyEvents
{
	public static bool IsProductionCode = true;

	private const string key_DailyEventShownDate = "DailyEventShownDate";

	private static AGCharacterData[] MultiplierCharacters = new AGCharacterData[] {
		AGCharacterData.Wonder, AGCharacterData.Zombie, AGCharacterData.Hippy, AGCharacterData.Banana, AGCharacterData.Dino,
		AGCharacterData.Penguin, AGCharacterData.Panda, AGCharacterData.SkaterGirl, AGCharacterData.Ninja, AGCharacterData.Barbarian
	};

	private static AGCharacterData[] PastCharacters = new AGCharacterData[] {
		AGCharacterData.Snowman, AGCharacterData.Cupid, AGCharacterData.EasterBunny, AGCharacterData.Rio_Footballer,
		AGCharacterData.India, AGCharacterData.Bones_Skeleton, AGCharacterData.Raj_Slumboy, AGCharacterData.Santa,
		AGCharacterData.Maria_RussianGirl, AGCharacterData.Heart, AGCharacterData.Carlos_Mexican, AGCharacterData.Jess_BrazilianGirl,
		AGCharacterData.Chad_RollerSkater, AGCharacterData.Ali_CarpetMan, AGCharacterData.Roo_Kangoroo, AGCharacterData.Golem
	};

	private static AGDailyEvents _Instance;

	public static AGDailyEvents Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new AGDailyEvents();
			}
			return _Instance;
		}
	}

	public AGEvent CurrentEvent
	{
		get
		{
			if (!IsProductionCode)
				return null;

			return GetEventForDate(DateTime.Now);
		}
	}

	public bool IsEventActive()
	{
		return CurrentEvent != null;
	}

	/// <summary>
	/// The time left until the end of today, when the day's event changes.
	/// </summary>
	public TimeSpan GetTimeRemaining()
	{
		return DateTime.Now.Date.AddDays(1) - DateTime.Now;
	}

	public DailyEventPopup GetPopupWindow()
	{
		return UnityEngine.Object.FindObjectOfType(typeof(DailyEventPopup)) as DailyEventPopup;
	}

	/// <summary>
	/// Presents the day's event, once a day.
	/// </summary>
	public void DisplayDailyEvent()
	{
		string today = DateTime.Now.ToString("yyyy-MM-dd");

		if (IsEventActive() && PlayerPrefs.GetString(key_DailyEventShownDate, string.Empty) != today)
		{
			PlayerPrefs.SetString(key_DailyEventShownDate, today);
			PlayerPrefs.Save();

			GetPopupWindow().Present();
		}
	}

	public static AGEvent GetEventForDate(DateTime date)
	{
		// The characters change each week (2000-01-03 was a Monday)
		int week = (date.Date - new DateTime(2000, 1, 3)).Days / 7;

		switch (date.DayOfWeek)
		{
			case DayOfWeek.Monday:
				AGCharacterData bonusCharacter = MultiplierCharacters[week % MultiplierCharacters.Length];
				return new AGEvent {
					Type = AGEventType.CharacterMultiplierOffset,
					ID = bonusCharacter.ID,
					AmountOffset = 5,
					Name = "Multiplier Monday",
					Subtitle = bonusCharacter.Name,
					Desc = "Run as " + bonusCharacter.Name + " today for +5 on your multiplier!"
				};

			case DayOfWeek.Tuesday:
				return new AGEvent {
					Type = AGEventType.DoubleGachaCharacterTokens,
					Name = "Token Tuesday",
					Subtitle = "Double Tokens",
					Desc = "Every character token from the mystery box counts twice today!"
				};

			case DayOfWeek.Wednesday:
				return new AGEvent {
					Type = AGEventType.JackpotChanceIncrease,
					Multiplier = 2.0f,
					Name = "Jackpot Wednesday",
					Subtitle = "Jackpot Chance x2",
					Desc = "Twice the chance of a jackpot from the mystery box today!"
				};

			case DayOfWeek.Thursday:
				AGCharacterData pastCharacter = PastCharacters[week % PastCharacters.Length];
				return new AGEvent {
					Type = AGEventType.PastCharacterPurchase,
					ID = pastCharacter.ID,
					Name = "Throwback Thursday",
					Subtitle = pastCharacter.Name,
					Desc = pastCharacter.Name + " is back, for today only!"
				};

			case DayOfWeek.Friday:
				return new AGEvent {
					Type = AGEventType.IncreaseGachaTokenChance,
					Name = "Friday Frenzy",
					Subtitle = "More Tokens",
					Desc = "Mystery tokens turn up more often on the run today!"
				};

			default:
				return new AGEvent {
					Type = AGEventType.IAPSale,
					Name = "Weekend Sale",
					Subtitle = "Sale On Now",
					Desc = "Coin packs are on sale all weekend!"
				};
		}
	}
}
