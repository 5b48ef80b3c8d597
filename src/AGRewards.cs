/// <summary>
/// Static helpers that credit coins or gems outside the store. Each adds the amount to PlayerData,
/// copies the new total into GameData's spend value, shows a congratulation message, saves through
/// AVPrefs, refreshes the menu display and writes a trace.
/// </summary>
public class AGRewards
{
    public static void AwardCoins(int amount)
    {
        PlayerData.Coins += amount;
        GameData.CoinsToSpend = PlayerData.Coins;
        // Only an amount of exactly 1 gets the singular wording; any other amount, including 0 or
        // a negative one, uses the plural form, as in You earned 25 Coins!
        if (amount == 1)
        {
            AVMsgBox.Show("Congratulations", "You earned 1 Coin!");
        }
        else
        {
            AVMsgBox.Show("Congratulations", "You earned " + amount + " Coins!");
        }
        AVPrefs.Save();
        NMenuManager.Manager.UpdateMenuCoinDisplay();

        TorriRo.Debug.Trace("AwardCoins", amount.ToString());
    }

    public static void AwardGems(int amount)
    {
        PlayerData.Gems += amount;
        GameData.GemsToSpend = PlayerData.Gems;
        if (amount == 1)
        {
            AVMsgBox.Show("Congratulations", "You earned 1 Gem!");
        }
        else
        {
            AVMsgBox.Show("Congratulations", "You earned " + amount + " Gems!");
        }
        AVPrefs.Save();
        NMenuManager.Manager.UpdateMenuCoinDisplay();

        TorriRo.Debug.Trace("AwardGems", amount.ToString());
    }
}
