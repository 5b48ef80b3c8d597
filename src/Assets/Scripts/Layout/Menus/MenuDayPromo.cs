/*
 * Runs a daily-promotion panel: each day the player completes is stamped onto a row of day tiles,
 * and once a set number of days is reached, or the matching in-app purchase is bought, a reward
 * sequence unlocks a promo costume. Show loads the saved progress and lays out the panel for it
 * through ResetAnimations, then AnimatedShow slides the panel in and runs CheckForNewDays, which
 * stamps a new day and may chain into FinalReward. Purchase callbacks subscribed in Start lead to
 * the same FinalReward, which ends in UnlockCharacter. The m_Animating flag covers every slide,
 * stamp and reward sequence that AnimatedShow waits on, and back presses are ignored while it is
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuDayPromo : IMenu
{
    /// <summary>
    /// Number of particles emitted by one burst when a new day is stamped.
    /// </summary>
    private const int STARBURST_MAX_PARTICLES = 20;
    private const float STAMP_DURATION = 0.25f;
    private const float FADE_OUT_TIME = 0.4f;
    private const float QUICK_FADE_OUT_TIME = 0.05f;

    /// <summary>
    /// Chooses which purchase Start listens to, which purchase Buy Now requests and which skin
    /// UnlockCharacter unlocks.
    /// </summary>
    public CharacterPromo characterPromo = CharacterPromo.Footballer;
    /// <summary>
    /// Completed-day count at which the costume counts as earned; compared against
    /// dayPromoData.NumberDaysCompleted.
    /// </summary>
    public int promoDays = 7;
    /// <summary>
    /// Passed to DisplayCostumePanel when the costume button is pressed.
    /// </summary>
    public int costumeID = 17;
    public DayPromoData dayPromoData;
    public ButtonEventHandler CloseButtonHandler;
    public ButtonEventHandler BuyNowButtonHandler;
    public ButtonEventHandler CostumeButtonHandler;
    public ParticleSystem HeartsBurstParticles;
    public ParticleSystem HeartParticles;
    public GameObject PanelParentGameObject;
    public GameObject TitleSparkleSprite;
    public GameObject DaysRemainingSparkleSprite;
    public GameObject CharacterObject;
    public UITexture WhiteScreen;
    public GameObject[] DaysRemainingTextPieces;
    public GameObject[] LabelTags;
    public GameObject[] DayObjects;

    /// <summary>
    /// Filled in Awake from DayObjects; the three lists are parallel, so index i in each belongs to
    /// the same day tile.
    /// </summary>
    private List<GameObject> DayStamps = new List<GameObject>();
    private List<GameObject> DayLabels = new List<GameObject>();
    private List<GameObject> NumberSparkles = new List<GameObject>();
    public UILabel DaysRemainingLabel;
    public UILabel UnlockedCostumeLabel;

    /// <summary>
    /// Near-zero scale used as the hidden pose for the sparkles and for stamps of days not yet
    /// completed.
    /// </summary>
    private Vector3 TinyScale = new Vector3(0.001f, 0.001f, 0.001f);
    /// <summary>
    /// Counts down in Update; starting at zero makes the first sparkle pulse on the first shown
    /// frame.
    /// </summary>
    private float m_TimeUntilNextSparkle;
    private bool m_IsShowing;
    /// <summary>
    /// Set when the costume button is pressed, so the next Show closes this menu straight away and
    /// starts the game.
    /// </summary>
    private bool hasClickedCostumes;

    public enum CharacterPromo
    {
        Footballer,
        EasterBunny,
        India,
        Xmas
    }

    private void Awake()
    {
        // Every DayObjects entry needs children named "Tick", "Number" and "CoinStar"; FindChild
        // returns null for a missing child, and reading .gameObject on it throws.
        for (int i = 0; i < DayObjects.Length; i++)
        {
            DayStamps.Add(DayObjects[i].transform.FindChild("Tick").gameObject);
            DayLabels.Add(DayObjects[i].transform.FindChild("Number").gameObject);
            NumberSparkles.Add(DayObjects[i].transform.FindChild("CoinStar").gameObject);
        }
    }

    // Use this for initialization
    private void Start()
    {
        hasClickedCostumes = false;
        if (CloseButtonHandler != null)
        {
            CloseButtonHandler.onTouchUpInside += OnCloseButtonPressed;
        }
        if (BuyNowButtonHandler != null)
        {
            BuyNowButtonHandler.onTouchUpInside += OnBuyNowButtonPressed;
        }
        if (CostumeButtonHandler != null)
        {
            CostumeButtonHandler.onTouchUpInside += OnCostumeButtonPressed;
        }
        for (int i = 0; i < NumberSparkles.Count; i++)
        {
            NumberSparkles[i].SetActive(false);
        }
        switch (characterPromo)
        {
            case CharacterPromo.EasterBunny:
                // Only the purchase matching characterPromo is hooked up; Xmas listens to the
                // twelve-day purchase while the others listen to seven-day ones.
                AVInAppUnity.Easter7DaysPurchase.OnBought += OnBuyNowPurchaseBought;
                break;
            case CharacterPromo.Footballer:
                AVInAppUnity.Football7DaysPurchase.OnBought += OnBuyNowPurchaseBought;
                break;
            case CharacterPromo.India:
                AVInAppUnity.India7DaysPurchase.OnBought += OnBuyNowPurchaseBought;
                break;
            case CharacterPromo.Xmas:
                AVInAppUnity.Xmas12DaysPurchase.OnBought += OnBuyNowPurchaseBought;
                break;
        }
        // Particles are switched off when AVUtility.IsIOSDeviceGash returns true; FadeOutStamp and
        // LabelTagsFall take simpler paths under the same check.
        if (AVUtility.IsIOSDeviceGash())
        {
            HeartParticles.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Marks the promo skin as unlocked in PlayerData and has the costume menu unlock and select
    /// the matching character, India mapping to Slumboy and Xmas to Snowman, then refreshes the
    /// costume menu's current-skin detection.
    /// </summary>
    public void UnlockCharacter()
    {
        switch (characterPromo)
        {
            case CharacterPromo.EasterBunny:
                PlayerData.SkinEasterBunnyUnlocked = 1;
                NMenuManager.Manager.GetCostumeMenu().Characters.UnlockSkinAndSelect(NMenuManager.Manager.GetCostumeMenu().Characters.EasterBunny.characterName);
                break;
            case CharacterPromo.Footballer:
                PlayerData.SkinFootballerUnlocked = 1;
                NMenuManager.Manager.GetCostumeMenu().Characters.UnlockSkinAndSelect(NMenuManager.Manager.GetCostumeMenu().Characters.Footballer.characterName);
                break;
            case CharacterPromo.India:
                PlayerData.SkinIndiaUnlocked = 1;
                NMenuManager.Manager.GetCostumeMenu().Characters.UnlockSkinAndSelect(NMenuManager.Manager.GetCostumeMenu().Characters.Slumboy.characterName);
                break;
            case CharacterPromo.Xmas:
                PlayerData.SkinSnowmanUnlocked = 1;
                NMenuManager.Manager.GetCostumeMenu().Characters.UnlockSkinAndSelect(NMenuManager.Manager.GetCostumeMenu().Characters.Snowman.characterName);
                break;
        }
        NMenuManager.Manager.GetCostumeMenu().DetectCurrentSkinForCharacterSelect();
    }

    /// <summary>
    /// Only starts the purchase request; the reward runs later from OnBuyNowPurchaseBought once the
    /// purchase reports it was bought.
    /// </summary>
    private void OnBuyNowButtonPressed(object sender, System.EventArgs e)
    {
        switch (characterPromo)
        {
            case CharacterPromo.EasterBunny:
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.Easter7DaysPurchase);
                break;
            case CharacterPromo.Footballer:
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.Football7DaysPurchase);
                break;
            case CharacterPromo.India:
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.India7DaysPurchase);
                break;
            case CharacterPromo.Xmas:
                AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.Xmas12DaysPurchase);
                break;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_IsShowing)
        {
            // Both sparkles spin at 400 degrees per second while the menu is shown, for example
            // 6.67 degrees in a 60 fps frame.
            TitleSparkleSprite.transform.Rotate(0, 0, 400 * Time.deltaTime);
            DaysRemainingSparkleSprite.transform.Rotate(0, 0, 400 * Time.deltaTime);
            m_TimeUntilNextSparkle -= Time.deltaTime;
            if (m_TimeUntilNextSparkle <= 0)
            {
                // The next pulse comes after a random wait of 1 to 5 seconds, and each pulse picks
                // the title or the days-remaining sparkle with roughly even odds.
                m_TimeUntilNextSparkle = Random.Range(1f, 5f);
                StartCoroutine(ScaleUpDownSparkle((Random.Range(0f, 1f) > 0.5f) ? TitleSparkleSprite : DaysRemainingSparkleSprite, 1f));
            }
        }
    }

    public override void Show()
    {
        // Progress must be loaded before ResetAnimations, which reads NumberDaysCompleted to
        // choose between the in-progress and completed layouts.
        dayPromoData.LoadData();
        m_IsShowing = true;
        ResetAnimations();
        StartCoroutine(AnimatedShow());
        base.Show();
        // Returning from the costume panel: the slide-out starts while AnimatedShow's slide-in is
        // still running, and the later tween leaves the panel off screen before the menu is popped
        // and the game starts.
        if (hasClickedCostumes)
        {
            hasClickedCostumes = false;
            StartCoroutine(AnimatedHide(() =>
            {
                NMenuManager.Manager.PopMenu(true);
                NMenuManager.Manager.PlayGame();
            }));
        }
    }

    public override void Hide()
    {
        m_IsShowing = false;
        base.Hide();
    }

    private void ResetAnimations()
    {
        // Parks the panel at the off-screen X offset so AnimatedShow can tween it back to the
        // origin.
        PanelParentGameObject.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0, 0);
        TitleSparkleSprite.transform.localScale = TinyScale;
        DaysRemainingSparkleSprite.transform.localScale = TinyScale;
        WhiteScreen.alpha = 0f;
        // Completed promo: the panel is laid out in the final reward pose directly, with the
        // character at (0, -50) and scale 1200, the same targets FinalReward tweens to.
        if (dayPromoData.NumberDaysCompleted >= promoDays)
        {
            UnlockedCostumeLabel.gameObject.SetActive(true);
            CostumeButtonHandler.gameObject.SetActive(true);
            BuyNowButtonHandler.gameObject.SetActive(false);
            DaysRemainingLabel.gameObject.SetActive(false);
            LabelTags[0].SetActive(false);
            LabelTags[1].SetActive(false);
            DaysRemainingTextPieces[0].SetActive(false);
            DaysRemainingTextPieces[1].SetActive(false);
            CharacterObject.transform.localPosition = new Vector3(0, -50, CharacterObject.transform.localPosition.z);
            CharacterObject.transform.localScale = new Vector3(1200, 1200, 1200);
            for (int i = 0; i < DayStamps.Count; i++)
            {
                SetStampActive(i, false);
            }
        }
        else
        {
            UnlockedCostumeLabel.gameObject.SetActive(false);
            CostumeButtonHandler.gameObject.SetActive(false);
            BuyNowButtonHandler.gameObject.SetActive(true);
            for (int i = 0; i < DayStamps.Count; i++)
            {
                // Days already completed show their stamp at full scale 99 and the rest stay tiny;
                // with 3 days done, indices 0 to 2 are shown and index 3 onward stay hidden until
                // stamped.
                if (i > dayPromoData.NumberDaysCompleted - 1)
                {
                    DayStamps[i].transform.localScale = TinyScale;
                }
                else
                {
                    DayStamps[i].transform.localScale = new Vector3(99, 99, 99);
                }
            }
            // Clamped at zero; with promoDays 7 and 3 days done the label reads 4.
            DaysRemainingLabel.text = Mathf.Max(0, promoDays - dayPromoData.NumberDaysCompleted).ToString();
        }
    }

    /// <summary>
    /// Shows or hides the stamp, number and sparkle of one day tile together, using the parallel
    /// lists built in Awake.
    /// </summary>
    private void SetStampActive(int index, bool state)
    {
        DayStamps[index].SetActive(state);
        DayLabels[index].SetActive(state);
        NumberSparkles[index].SetActive(state);
    }

    /// <summary>
    /// Holds m_Animating for the slide-in and for any stamping and reward that follow, so back
    /// presses are ignored until all of it finishes.
    /// </summary>
    private IEnumerator AnimatedShow()
    {
        m_Animating = true;
        AVUtility.TweenPositionEaseInOut(PanelParentGameObject, FADE_OUT_TIME, Vector3.zero);
        yield return new WaitForSeconds(FADE_OUT_TIME);
        yield return StartCoroutine(CheckForNewDays());
        m_Animating = false;
    }

    /// <summary>
    /// finishAction runs only after the slide-out delay, which keeps a menu pop or game start from
    /// happening while the panel is still moving.
    /// </summary>
    private IEnumerator AnimatedHide(System.Action finishAction)
    {
        m_Animating = true;
        AVUtility.TweenPositionEaseInOut(PanelParentGameObject, FADE_OUT_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0, 0));
        yield return new WaitForSeconds(FADE_OUT_TIME);
        finishAction();
        m_Animating = false;
    }

    private IEnumerator CheckForNewDays()
    {
        // When CheckNumberOfDaysCompleted returns true, the newest completed day is stamped: a
        // count of 4 stamps index 3. Progress is saved after the stamp, then the reward plays if
        // the count has reached promoDays.
        if (dayPromoData.CheckNumberOfDaysCompleted())
        {
            yield return StartCoroutine(StampNumber(dayPromoData.NumberDaysCompleted - 1));
            dayPromoData.SaveData();
            if (dayPromoData.NumberDaysCompleted >= promoDays)
            {
                yield return StartCoroutine(FinalReward());
            }
        }
    }

    private void OnBuyNowPurchaseBought()
    {
        StartCoroutine(PerformPurchaseAnimation());
    }

    private IEnumerator PerformPurchaseAnimation()
    {
        // Waits one second, then waits for any open message box to close, before recording the
        // purchase and playing the reward.
        yield return new WaitForSeconds(1f);
        while (AVMsgBox.IsShowingDialog())
        {
            yield return new WaitForEndOfFrame();
        }
        // Recording and saving the purchase before FinalReward keeps the unlock stored even if the
        // reward sequence is cut short.
        dayPromoData.PurchaseMade();
        dayPromoData.SaveData();
        yield return StartCoroutine(FinalReward());
    }

    private void OnCostumeButtonPressed(object sender, System.EventArgs e)
    {
        // The flag makes the next Show of this menu pop itself and start the game.
        hasClickedCostumes = true;
        NMenuManager.Manager.DisplayCostumePanel(costumeID, false, false);
        StartCoroutine(AnimatedHide(() =>
        {
            NMenuManager.Manager.PlayGame();
        }));
    }

    private void OnCloseButtonPressed(object sender, System.EventArgs e)
    {
        OnBackButtonPressed();
    }

    public override void OnBackButtonPressed()
    {
        // Ignored while a show, stamp or reward sequence is running, so a second slide-out cannot
        // start in the middle of one.
        if (!m_Animating)
        {
            StartCoroutine(AnimatedHide(() =>
            {
                NMenuManager.Manager.PopMenu(true);
            }));
        }
    }

    private IEnumerator StampNumber(int day)
    {
        // Day indices beyond the number of tiles are skipped without animation or label change.
        if (day < DayStamps.Count)
        {
            // The stamp snaps to invisible at four times its rest size (396 against 99), then
            // shrinks and fades in over STAMP_DURATION with ease-in, giving a stamp-down effect.
            TweenAlpha.Begin(DayStamps[day], 0f, 0f);
            DayStamps[day].transform.localScale = new Vector3(396, 396, 396);
            TweenScale.Begin(DayStamps[day], STAMP_DURATION, new Vector3(99, 99, 99)).method = UITweener.Method.EaseIn;
            TweenAlpha.Begin(DayStamps[day], STAMP_DURATION, 1);
            // sfx should go as soon as the stamp hits
            yield return new WaitForSeconds(STAMP_DURATION - 0.02f);
            AudioManager.Manager.PlaySound(AudioManager.Manager.Stamp);
            yield return StartCoroutine(ShakeBoard());
            // Unclamped here; stamping index 3 with promoDays 7 sets the label to 3.
            DaysRemainingLabel.text = (promoDays - (day + 1)).ToString();
            FireNewDayParticles();
        }
    }

    private void FireNewDayParticles()
    {
        HeartsBurstParticles.Emit(STARBURST_MAX_PARTICLES);
        AudioManager.Manager.PlaySound(AudioManager.Manager.Sparkle);
    }

    private IEnumerator ShakeBoard()
    {
        // Pulses the panel to 97.5 percent, back to full, to 99 percent and back, about 0.45 s in
        // total; the last tween is not waited on.
        TweenScale.Begin(PanelParentGameObject, QUICK_FADE_OUT_TIME, new Vector3(0.975f, 0.975f, 1));
        yield return new WaitForSeconds(QUICK_FADE_OUT_TIME);
        TweenScale.Begin(PanelParentGameObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(PanelParentGameObject, 0.1f, new Vector3(0.99f, 0.99f, 1));
        yield return new WaitForSeconds(0.1f);
        TweenScale.Begin(PanelParentGameObject, 0.2f, Vector3.one);
    }

    private IEnumerator ScaleUpDownSparkle(GameObject sparkleSprite, float time)
    {
        // With time 1 the sparkle grows to (52, 63, 1) over 0.5 s and then shrinks back to
        // TinyScale over 0.5 s.
        TweenScale ts = TweenScale.Begin(sparkleSprite, time / 2f, new Vector3(52, 63, 1));
        ts.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(time / 2f);
        ts = TweenScale.Begin(sparkleSprite, time / 2f, TinyScale);
        ts.method = UITweener.Method.EaseInOut;
    }

    private IEnumerator FinalReward()
    {
        // The Buy Now button fades for FADE_OUT_TIME and is then deactivated so it can no longer
        // be pressed.
        TweenAlpha.Begin(BuyNowButtonHandler.gameObject, FADE_OUT_TIME, 0f);
        yield return new WaitForSeconds(FADE_OUT_TIME);
        BuyNowButtonHandler.gameObject.SetActive(false);
        // Not waited on; the tags keep falling while the day tiles fade.
        StartCoroutine(LabelTagsFall());
        yield return new WaitForSeconds(FADE_OUT_TIME);
        // Day tiles fade one after another, each started QUICK_FADE_OUT_TIME after the previous,
        // while earlier fades are still running.
        for (int i = DayLabels.Count - 1; i >= 3; i--)
        {
            StartCoroutine(FadeOutStamp(i));
            yield return new WaitForSeconds(QUICK_FADE_OUT_TIME);
        }
        for (int i = 1; i < 3; i++)
        {
            StartCoroutine(FadeOutStamp(i));
            yield return new WaitForSeconds(QUICK_FADE_OUT_TIME);
        }
        for (int i = 2; i >= 0; i--)
        {
            StartCoroutine(FadeOutStamp(i));
            yield return new WaitForSeconds(QUICK_FADE_OUT_TIME);
        }
        for (int i = 0; i < DaysRemainingTextPieces.Length; i++)
        {
            TweenAlpha.Begin(DaysRemainingTextPieces[i], FADE_OUT_TIME, 0f);
        }
        TweenAlpha.Begin(DaysRemainingLabel.gameObject, FADE_OUT_TIME, 0f);
        yield return new WaitForSeconds(FADE_OUT_TIME);
        // Moves the character to the same pose that ResetAnimations uses for a completed promo, so
        // reopening the menu later matches this end state.
        TweenPosition.Begin(CharacterObject, FADE_OUT_TIME, new Vector3(0, -50, CharacterObject.transform.localPosition.z)).method = UITweener.Method.EaseInOut;
        TweenScale.Begin(CharacterObject, FADE_OUT_TIME, new Vector3(1200, 1200, 1200));
        yield return new WaitForSeconds(FADE_OUT_TIME * 1.5f);
        UnlockedCostumeLabel.gameObject.SetActive(true);
        UnlockedCostumeLabel.alpha = 0f;
        TweenAlpha.Begin(UnlockedCostumeLabel.gameObject, 0.2f, 1f);
        CostumeButtonHandler.gameObject.SetActive(true);
        // A zero-length alpha tween snaps the button to invisible before the 0.2 s fade-in starts.
        TweenAlpha.Begin(CostumeButtonHandler.gameObject, 0f, 0f);
        TweenAlpha.Begin(CostumeButtonHandler.gameObject, 0.2f, 1f);
        // The unlock runs after the reveal, at the end of both the day-count path and the purchase
        // path.
        UnlockCharacter();
        yield break;
    }

    private IEnumerator FadeOutStamp(int index)
    {
        // Scales are read before any tween so that the shrink to 0.75x and growth to 1.5x are
        // relative to each object's resting size.
        Vector3 startingScale = DayLabels[index].transform.localScale;
        Vector3 NumberSparklesScale = NumberSparkles[index].transform.localScale;
        if (!AVUtility.IsIOSDeviceGash())
        {
            NumberSparkles[index].SetActive(true);
            // The sparkle starts almost invisible at 0.01 and grows over 0.6 s to 1.5 times the
            // scale it had when read above.
            NumberSparkles[index].transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            TweenScale.Begin(NumberSparkles[index], FADE_OUT_TIME * 1.5f, NumberSparklesScale * 1.5f);
            TweenAlpha.Begin(DayStamps[index], FADE_OUT_TIME, 0f);
            // 74.25 and the later 148.5 are 0.75x and 1.5x the stamp's rest scale of 99, mirroring
            // the label's shrink-then-grow.
            TweenScale.Begin(DayStamps[index], QUICK_FADE_OUT_TIME, new Vector3(74.25f, 74.25f, 74.25f)).method = UITweener.Method.EaseInOut;
        }
        else
        {
            // On this path the stamp is simply hidden, and the sparkle is never activated.
            DayStamps[index].SetActive(false);
        }
        TweenAlpha.Begin(DayLabels[index], FADE_OUT_TIME, 0f);
        TweenScale.Begin(DayLabels[index], QUICK_FADE_OUT_TIME, startingScale * 0.75f).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(QUICK_FADE_OUT_TIME);
        TweenScale.Begin(DayLabels[index], TWEEN_SCALE_TIME, startingScale * 1.5f).method = UITweener.Method.EaseInOut;
        if (!AVUtility.IsIOSDeviceGash())
        {
            TweenScale.Begin(DayStamps[index], TWEEN_SCALE_TIME, new Vector3(148.5f, 148.5f, 148.5f)).method = UITweener.Method.EaseInOut;
            // The sparkle fades only after FADE_OUT_TIME has passed, once the grow-out is under
            // way.
            yield return new WaitForSeconds(FADE_OUT_TIME);
            TweenAlpha.Begin(NumberSparkles[index], FADE_OUT_TIME * 1.5f, 0f).method = UITweener.Method.EaseInOut;
        }
        yield break;
    }

    private IEnumerator LabelTagsFall()
    {
        // On this path the tags are hidden at once instead of falling.
        if (AVUtility.IsIOSDeviceGash())
        {
            LabelTags[0].SetActive(false);
            LabelTags[1].SetActive(false);
            yield break;
        }
        // Offsets start at Vector3.one, so each tag sits one unit off its start on the first
        // frame.
        Vector3 positionOffsetA = Vector3.one;
        Vector3 positionOffsetB = Vector3.one;
        // Each tag is thrown up and to the right and pulled down at 1750 units per second squared;
        // tag A, starting upward at 150, drops past the -1000 offset that ends the loop after
        // about 1.16 s.
        Vector3 velocityB = new Vector3(150, 250, 0f);
        Vector3 velocityA = new Vector3(200, 150, 0f);
        Vector3 gravity = new Vector3(0, -1750, 0);
        Vector3[] startingPositions = new Vector3[] { LabelTags[0].transform.localPosition, LabelTags[1].transform.localPosition };
        // Only tag A's offset ends the loop; tag B steps through the same frames and stops
        // wherever it is at that point.
        while (positionOffsetA.y > -1000)
        {
            positionOffsetA += velocityA * Time.deltaTime;
            velocityA += gravity * Time.deltaTime;
            positionOffsetB += velocityB * Time.deltaTime;
            velocityB += gravity * Time.deltaTime;
            LabelTags[0].transform.localPosition = startingPositions[0] + positionOffsetA;
            LabelTags[1].transform.localPosition = startingPositions[1] + positionOffsetB;
            yield return new WaitForEndOfFrame();
        }
    }

    public override string ToString()
    {
        // With no format arguments this returns the literal text unchanged.
        return string.Format("Day Promo Menu");
    }
}
