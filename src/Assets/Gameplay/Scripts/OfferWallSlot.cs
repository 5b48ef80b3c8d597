using UnityEngine;

public class OfferWallSlot : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs key for the count of random rewards given. Renaming it restarts the fixed
	/// sequence below.
	/// </summary>
	private const string NumberOfRandomRewardsKey = "norwk";

	public UILabel lbl_Title;
	/// <summary>
	/// The descriptive labels that describe info about the app.
	/// </summary>
    public UILabel lbl_Info;

	public UILabel lbl_RewardAmount;
	public UISprite spr_Background;
	public UISprite spr_RewardIcon;
    public GameObject IconHolder;

	public GameObject incompleteObject;
	public GameObject completeObject;

	public string 		RewardTitle;
	public eRewardType 	RewardType;
	public int			RewardAmount;
	public Texture2D 	tempTexture;

	/// <summary>
	/// Fixed rewards for the first ten random draws, indexed by the persisted count. Both arrays
	/// need ten entries to match the check in GetRandomReward. The fifth draw gives one gem.
	/// </summary>
	private static bool[] rewardIsGemType = {false, false, false, false, true, false, false, false, false, false};
	private static int[] rewardAmount = {250, 400, 250, 125, 1, 75, 125, 250, 75, 125};

	/// <summary>
	/// Tick the app on which has been completed.
	/// </summary>
	public void CompleteTick()
	{
		incompleteObject.SetActive (false);
		completeObject.SetActive (true);
	}

    /// <summary>
    /// Sets the button info with a Texture2D icon.
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="info">Info.</param>
    /// <param name="notUsed">Not used.</param>
    /// <param name="rType">R type.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="texture">Texture.</param>
    public void SetButtonInfo (string title, string info, string notUsed, eRewardType rType, int amount, Texture2D texture)
    {
        // The third argument is ignored, and passing null keeps the current sprite name. A null
        // texture leaves the sprite icon showing.
        SetIconFromTexture2D(texture);
        SetButtonInfo(title, info, null, rType, amount);
    }

	/// <summary>
	/// Sets the button info.
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="info">Info.</param>
	/// <param name="iconSpriteName">Icon sprite name.</param>
	/// <param name="rType">R type.</param>
	/// <param name="amount">Amount.</param>
	public void SetButtonInfo (string title, string info, string iconSpriteName, eRewardType rType, int amount)
	{
		// Stored before the defaults below, so RewardTitle can stay null while the label shows the
		// default.
		RewardTitle = title;
		RewardType = rType;
		RewardAmount = amount;

        if (title == null) title = "Game Download";
        if (info == null) info = "Download and run";

        // A title of 25 or more characters keeps 24 and gains "...", so 30 characters become 27.
        // Info of 75 or more keeps 73 plus "...", which gives 76.
        if (title.Length >= 25)
        {
            title = title.Remove(24) + "...";
        }
        if (info.Length >= 75)
        {
            info = info.Remove(73) + "...";
        }

        lbl_Title.text = title;
		lbl_Info.text = info;

		if (lbl_RewardAmount != null) {
			// "N0" groups digits with no decimals, e.g. 1250 becomes "1,250" in an English
			// culture. Zero or a negative amount shows "FREE".
			lbl_RewardAmount.text = amount.ToString ("N0");
			if (amount <= 0) {
				lbl_RewardAmount.text = "FREE";
			}
		}

		if (iconSpriteName != null) {
			spr_RewardIcon.spriteName = iconSpriteName;
		}

		if (lbl_Title.transform.localScale.y > 60) {
			lbl_Title.transform.localScale = new Vector3 (60, 60, lbl_Title.transform.localScale.z);
		}
	}
	/// <summary>
	/// Updates the reward currency.
	/// </summary>
	/// <param name="rType">R type.</param>
	/// <param name="amount">Amount.</param>
	public void UpdateRewardCurrency (eRewardType rType, int amount)
	{
		RewardType = rType;
		RewardAmount = amount;
		
		if (lbl_RewardAmount != null) {
			lbl_RewardAmount.text = amount.ToString ("N0");
		}
	}

	private void SetIconFromTexture2D(Texture2D newIcon)
	{
		if (newIcon == null)
		{
			return;
		}

		// The texture is drawn on the IconHolder mesh in place of the sprite, at 76 by 76 units.
		NGUITools.SetActive(spr_RewardIcon.gameObject, false);

		IconHolder.SetActive(true);
		IconHolder.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        IconHolder.gameObject.name = spr_RewardIcon.gameObject.name;

        MeshRenderer meshRend = IconHolder.GetComponent<MeshRenderer>();
        tempTexture = newIcon;

        if (meshRend.material == null)
		{
			Shader shader = Shader.Find("Unlit/Transparent Colored");
			Material material = new Material(shader);
			material.mainTexture = tempTexture;

			meshRend.material = material;
		}

		meshRend.material.mainTexture = newIcon;
		
		IconHolder.transform.localScale = new Vector3(76.0f, 76.0f, 1.0f);
	}

	/// <summary>
	/// Gets the height.
	/// </summary>
	/// <returns>The height.</returns>
	public float GetHeight()
	{
        return spr_Background.relativeSize.y * spr_Background.transform.localScale.y; 
	}

	/// <summary>
	/// Gets the random reward.
	/// </summary>
	/// <returns>The random reward.</returns>
	/// <param name="amount">Amount.</param>
	public static eRewardType GetRandomReward(ref int amount)
	{
		int rewardGiven = PlayerPrefs.GetInt(NumberOfRandomRewardsKey, 0);

		if (rewardGiven < 10)
		{
			eRewardType rewardType = rewardIsGemType[rewardGiven] ? eRewardType.Gems : eRewardType.Coins;
			
			amount = rewardAmount[rewardGiven];
			PlayerPrefs.SetInt(NumberOfRandomRewardsKey, rewardGiven + 1);

			return rewardType;
		}
		else
		{
			// After ten draws there is about a 2% chance of one gem; otherwise the reward is
			// coins.
			if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.98f)
			{
				amount = 1;
				return eRewardType.Gems;
			}
			else
			{
				// Truncated, then floored to a multiple of 25, e.g. 137.6 becomes 137 and then
				// 125. Results run from 25 to 475, or 500 only if Range returns exactly 500.
				int rand = (int)UnityEngine.Random.Range(25.0f, 500.0f);
				rand /= 25;
				rand *= 25;
				amount = rand;

				return eRewardType.Coins;
			}
		}
	}

    public enum eRewardType
    {
        Coins,
        Gems,
        Random
    }
}
