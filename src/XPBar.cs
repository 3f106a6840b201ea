/*
 * Animated XP bar screen that fills toward the player's XP over several frames and shows a reward
 * screen on level-up. The animator speed is held at 0, and each frame the fill clip is played at a
 * normalized time equal to barValue / barMax to set its position. HandleXPUpdated sets the target
 * and the per-frame step, and Update then advances m_barValue until it reaches the target,
 * checking for a level-up on each step. A LevelUp event sets m_hasLeveledUp, which halts the fill
 * and pushes the reward screen after a delay, and ResetBar carries any overflow into the next
 * level. ReturnToScreen resumes the fill, pops the reward screen and runs any callback that
 * InterruptBar stored.
 */
using System;
using System.Collections;
using Core.Audio;
using Core.Events;
using Core.Localisation;
using Core.Utils;
using Core.XP;
using Evrario;
using LanneVik;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Screen = UI.Screen;

public class XPBar : Screen
{
    protected const float REWARD_SCREEN_DELAY = 0.5f;
	protected const string ANIM_XPBAR0TO100PERCENT = "XPBar0to100Percent";
	protected const string ANIM_DEFAULTSTATE = "DefaultState";
	protected const string ANIM_XPBARNOTGLOW = "XPBarNotGlow";
	protected const string ANIM_XPBARGLOW = "XPBarGlow";
	protected const string ANIM_DEFAULT = "Default";
	protected const string ANIM_XPTOOLTIPHIDE = "XPToolTipHide";
	protected const string ANIM_XPTOOLTIPREVEAL = "XPToolTipReveal";

	[SerializeField] protected UIAnimator m_toolTipAnim = null;
	[SerializeField] protected Text m_XPText = null;
	[SerializeField] protected Text m_xpBarText = null;
	[SerializeField] protected Text m_levelText = null;
	[SerializeField] protected Animator m_barAnim = null;
	[SerializeField] protected Animator m_flashingBarAnim = null;
	[SerializeField] protected Screen m_rewardScreen = null;
	[SerializeField] protected ParticleSystem m_rewardBalls = null;
	[SerializeField] protected AudioSource m_audioSource = null;

	protected bool m_isAllowedToLerp = true;
	protected float m_maxTime = 3f;
	protected int m_barMax;
	protected float m_barValue;
	protected float m_floatTempBarValue;
	protected float m_numPerFrame;
	protected float m_target;
	protected bool m_popBackAfterDismiss = false;
    protected bool m_hasLeveledUp = false;
    protected Action m_barInterruptCallback;
    protected float m_xpBarSFXVolume = 1f;

    protected override void Awake() 	
	{
		base.Awake();
		SetValues();
	}

    protected override void OnEnable() 
	{
		base.OnEnable();		
		// A level-up raised while the bar was inactive shows its reward screen now.
		if (m_hasLeveledUp)
			StartCoroutine(ShowRewardScreenAfterDelay(REWARD_SCREEN_DELAY));
	}

    public virtual void SetValues()
    {
        // With speed 0 the animator never advances by itself, so the bar only moves when Play is
        // given a normalized time.
        m_barAnim.speed = 0;

        int xp = MonoSingleton<XPManager>.Instance.GetXP();
        // The bar is hidden at 0 XP. HandleXPUpdated shows it again once XP arrives.
        m_barAnim.gameObject.SetActive(xp != 0);
        SetText(xp);

        SetInitBar();

        m_barMax = MonoSingleton<XPManager>.Instance.GetNextLevelXPForLevel();
        // XP at or above the level threshold means a level-up is pending, so the bar starts empty
        // rather than full.
        if (xp >= m_barMax)
            m_barValue = 0;
        else
            m_barValue = MonoSingleton<XPManager>.Instance.GetXP();

        m_floatTempBarValue = m_barValue;

        if (m_audioSource != null)
        {
            // The inspector volume is saved here so UpdateLoopingSFXVolume can restore it after
            // muting.
            m_xpBarSFXVolume = m_audioSource.volume;
        }

        if (m_rewardBalls != null)
            m_rewardBalls.Stop();
    }

    //Called by Unity

    protected override void Start() 
	{
        base.Start();
		XPSystemEvents.XPUpdated += HandleXPUpdated;
        XPSystemEvents.LevelUp += LevelUpEvent;
        XPSystemEvents.DoubleXPLevelUp += SetBarFlash;
		UIEvents.XPRewardClosed += XPRewardScreenClosed;
        // This is called after the handlers are attached, so anything it raises through these
        // events reaches this bar.
        MonoSingleton<XPManager>.Instance.CheckLevelUpSinceReturning();
    }

    protected void XPRewardScreenClosed()
    {
        SetBarFlash(false);
        // After the reward screen closes, the bar restarts from 0 for the new level and re-enables
        // the fill.
        m_barValue = 0;
        this.SetText(m_barValue);
        m_isAllowedToLerp = true;
        this.SetInitBar();
        m_hasLeveledUp = false;
	}

    protected virtual void SetText(float textValue)
    {
        int nextForLevel = MonoSingleton<XPManager>.Instance.GetNextLevelXPForLevel();
        // Shows the value truncated to an int over the next level's threshold, for example 150.7
        // and 300 give "150/300".
        this.m_XPText.text = ((int)textValue) + "/" + nextForLevel;        
    }

    //animations

    public void SetInitBar()
    {
        if (this.m_levelText != null)
        {
            int level = MonoSingleton<XPManager>.Instance.GetLevel();
            this.m_levelText.text = level.ToString();
        }

        int nextLevelXP = MonoSingleton<XPManager>.Instance.GetNextLevelXPForLevel();
        // The position comes from XPManager's stored XP, not from m_barValue. For example, 150 XP
        // against 300 plays the clip at 0.5.
        float percentForBar = (float)MonoSingleton<XPManager>.Instance.GetXP() / (float)nextLevelXP;

        m_barAnim.Play(ANIM_XPBAR0TO100PERCENT, 0, percentForBar);
    }

    public void SetBarFlash(bool flash)
    {
        if(this.m_flashingBarAnim != null)
        {
            if (!flash)
            {
                this.m_flashingBarAnim.Play(ANIM_XPBARNOTGLOW);
            }
            else
            {
                this.m_flashingBarAnim.Play(ANIM_XPBARGLOW);
            }
        }
    }

    #region Destruction
    protected override void OnDestroy()
    {
        base.OnDestroy();
        XPSystemEvents.XPUpdated -= HandleXPUpdated;
        XPSystemEvents.LevelUp -= LevelUpEvent;
        XPSystemEvents.DoubleXPLevelUp -= SetBarFlash;
        UIEvents.XPRewardClosed -= XPRewardScreenClosed;
	}
    #endregion

    protected virtual void HandleXPUpdated(int xp)
	{
		GameSettings gameSettings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();
		GameSettings.XPSystemSettings XPSystem = gameSettings.xpSystemSettings;

        m_barAnim.gameObject.SetActive(true);
		
		// The target is the total XP passed with the event. The fill covers the gap between it and
		// the current m_barValue.
		m_target = (float)xp;

		float remainingTargetToIncreaseBy = m_target - m_barValue;
		m_numPerFrame = XPSystem.xpBarValueToGivePerFrame;

		// Example: 200 remaining, 0.5 per frame and fixedDeltaTime 0.02 gives 8 seconds. With a
		// max wait of 1.5, m_numPerFrame becomes about 2.67.
		float targetTimeInSeconds = (remainingTargetToIncreaseBy / m_numPerFrame) * Time.fixedDeltaTime;

		m_maxTime = XPSystem.xpBarMaxWaitTime;

		if (targetTimeInSeconds > m_maxTime)
		{
			m_numPerFrame *= targetTimeInSeconds / m_maxTime;
			targetTimeInSeconds = m_maxTime;
		}

		m_floatTempBarValue = m_barValue;

        // The particle duration is set to match the fill time. The particles and the loop sound
        // start only when the particles aren't already playing, so repeated updates during a fill
        // don't restart them.
        if (m_rewardBalls != null && !m_rewardBalls.isPlaying)
        {
            ParticleSystem.MainModule main = m_rewardBalls.main;
            main.duration = targetTimeInSeconds;
            m_rewardBalls.Play();
            m_rewardBalls.gameObject.SetActive(true);
            PlayLoopingXPSound();
        }
    }

    protected void PlayLoopingXPSound()
    {
        if (m_audioSource != null)
        {
            m_audioSource.Play();
        }
    }

    protected void StopLoopingXPSound()
    {
        if (m_audioSource != null)
        {
            m_audioSource.Stop();
        }
    }

    protected IEnumerator ShowRewardScreenAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        Screen rewardScreenUI = MonoSingleton<ScreenManager>.Instance.PushScreen(m_rewardScreen);

        XPRewardScreen rewardScreen = rewardScreenUI.gameObject.GetComponent<XPRewardScreen>();
		if (rewardScreen != null)
		{
            rewardScreen.SetBoxColour(XPRewardScreen.BoxColours.YELLOW);
			rewardScreen.Config(ReturnToScreen);
		}

		// ResetBar runs right after the push, while the reward screen is showing, so the bar is
		// already prepared for the next level when ReturnToScreen resumes it.
		ResetBar();
	}

	protected virtual void ResetBar()
	{
		m_isAllowedToLerp = false;
		m_floatTempBarValue = 0;

		// The overflow past the full bar carries over. For example, a target of 350 and a barMax
		// of 300 leave 50, which is reported through LeftOverXP unless the settings turn off
		// remaining XP, in which case the target becomes 0 and the fill is re-enabled. A negative
		// result is clamped to 0 and leaves the fill disabled until ReturnToScreen or
		// XPRewardScreenClosed.
		m_target = m_target - m_barMax;

		if (m_target < 0)
			m_target = 0;
		else
		{
			GameSettings gameSettings = MonoSingleton<GameSettingsManager>.Instance.GetGameSettings();

			if (gameSettings != null && !gameSettings.xpSystemSettings.giveRemainingXpAfterLevelUp)
			{
				m_target = 0;
				m_isAllowedToLerp = true;
			}
			else
			{
				MonoSingleton<XPManager>.Instance.LeftOverXP((int)m_target);
			}
		}

		m_barMax = MonoSingleton<XPManager>.Instance.GetNextLevelXPForLevel();
		// The text is set from the old m_barValue before it is zeroed. SetInitBar positions the
		// bar from XPManager's current values.
		SetText(m_barValue);
		SetInitBar();
		m_barValue = 0;
	}

    public bool GetHasLeveledUp()
    {
        return m_hasLeveledUp;
    }

    protected virtual void LevelUpEvent()
    {
        // Setting this halts the fill in Update until the reward screen closes; an inactive bar
        // pushes the reward screen when it is enabled again.
        m_hasLeveledUp = true;

        if (this.gameObject.activeInHierarchy)
            StartCoroutine(ShowRewardScreenAfterDelay(REWARD_SCREEN_DELAY));
    }

    public void InterruptBar(Action callBack, bool popBackAfterDismiss = true)
    {
        // The call is ignored while an earlier interrupt callback is still pending or a level-up
        // is in progress.
        if (m_barInterruptCallback != null || m_hasLeveledUp)
            return;

        SetBarFlash(false);
        m_isAllowedToLerp = false;
        m_popBackAfterDismiss = popBackAfterDismiss;

        // Without a level-up, the callback runs at once. With one, it is kept and run by
        // ReturnToScreen after the reward screen is dismissed.
        if (!MonoSingleton<XPManager>.Instance.CheckLevelUp((int)m_target))
        {
            if (callBack != null)
                callBack();
        }
        else
        {
            m_barInterruptCallback = callBack;
        }

        // The bar jumps straight to the target, clamped to 0..barMax, instead of filling frame by
        // frame.
        m_floatTempBarValue = Mathf.Clamp(m_target, 0, m_barMax);
        HandleXPBarAnimInterrupt();
        m_isAllowedToLerp = true;
    }

    public void ReturnToScreen()
    {
        m_hasLeveledUp = false;

        if (MonoSingleton<XPManager>.Instance.HasUserHitLevelCap())
        {
            MonoSingleton<XPManager>.Instance.SetXPToLevelCap();
            SetText(MonoSingleton<XPManager>.Instance.GetXP());
            SetInitBar();
        }
		
		// If XP is still left to fill, the fill and loop sound resume; otherwise the particles are
		// stopped and hidden.
		if(m_target > m_barValue)
		{
			m_isAllowedToLerp = true;
            PlayLoopingXPSound();
        }
		else if(m_rewardBalls != null)
		{
			m_rewardBalls.Stop();
			m_rewardBalls.gameObject.SetActive(false);
		}

        // The reward screen is popped unless a stored interrupt callback asked not to pop back,
        // and the callback is then run once and cleared.
        if (m_popBackAfterDismiss || m_barInterruptCallback == null)
            MonoSingleton<ScreenManager>.Instance.PopScreen();

        if (m_barInterruptCallback != null)
        {
            m_barInterruptCallback();
            m_barInterruptCallback = null;
        }
    }

    protected override void Update()
    {
        base.Update();

        // Each step is clamped to the target and to barMax, so the bar never passes the XP or
        // full. The level-up check runs on every step.
        if (m_target > m_barValue)
        {
            if (m_isAllowedToLerp && !m_hasLeveledUp)
            {
                // The unclamped running value accumulates separately, and m_barValue is its
                // clamped copy, which drives the animation and text.
                m_floatTempBarValue += m_numPerFrame;
                m_barValue = m_floatTempBarValue;
                m_barValue = Mathf.Clamp(m_barValue, 0, Mathf.Min(m_target, m_barMax));
                
                HandleUpdateXP();

                bool leveledUp = MonoSingleton<XPManager>.Instance.CheckLevelUp((int)m_barValue);

                if(HasBarFinishedIncreasing())
                {
                    // The finished event carries the result of the level-up check made on this
                    // final step.
                    XPSystemEvents.SendXPBarFinishedFilling(leveledUp);
                }
            }
        }
		else
		{
            // The loop sound stops whenever no XP is left to fill, including while the fill is
            // halted at its target.
            StopLoopingXPSound();
        }

        UpdateLoopingSFXVolume();
    }

    private bool HasBarFinishedIncreasing()
    {
        return m_target - m_barValue <= 0;
    }

    protected void UpdateLoopingSFXVolume()
    {
        if(m_audioSource != null)
        {
            // The loop is muted rather than stopped when audio or SFX is disabled or the game is
            // paused, and the saved volume returns when they are back on.
            if (!MonoSingleton<AudioManager>.Instance.AudioEnabled || !MonoSingleton<AudioManager>.Instance.SFXEnabled || Time.timeScale == 0)
            {
                m_audioSource.volume = 0;
            }
            else
            {
                m_audioSource.volume = m_xpBarSFXVolume;
            }
        }
    }

    protected void HandleXPBarAnimInterrupt()
    {
        // The unclamped target is used here. For example, a target of 240 against a barMax of 300
        // plays the clip at 0.8.
        float percentForBar = (float)m_target / m_barMax;

        m_barAnim.Play(ANIM_XPBAR0TO100PERCENT, 0, percentForBar);

        SetText(m_target);
    }

    protected void HandleUpdateXP()
    {
        float percentForBar = (float)m_barValue / m_barMax;

        m_barAnim.Play(ANIM_XPBAR0TO100PERCENT, 0, percentForBar);

        SetText(m_barValue);
    }

    protected void UpdateToolTip()
    {
        // The remaining amount is inserted into the localised format string. For example, a barMax
        // of 300 and a bar value of 120.9 give 180.
        int amountRemainingToNextLevel = this.m_barMax - (int)m_barValue;
        m_xpBarText.text = string.Format(TextManager.Get("XPBar.ToolTipText"), amountRemainingToNextLevel.ToString());
    }

    /// <summary>
    /// This overload hides the tooltip after the given duration. The overload without a duration
    /// leaves it shown.
    /// </summary>
    public void ShowToolTip(float duration)
	{
		UpdateToolTip();
		m_toolTipAnim.PlayAnimation(ANIM_XPTOOLTIPREVEAL, null, 0, false);
		StartCoroutine(HideToolTip(duration));
	}

	public void ShowToolTip()
	{
		UpdateToolTip();
		m_toolTipAnim.PlayAnimation(ANIM_XPTOOLTIPREVEAL, null, 0, false);
	}

	protected IEnumerator HideToolTip(float duration)
	{
		yield return new WaitForSeconds(duration);
		m_toolTipAnim.PlayAnimation(ANIM_XPTOOLTIPHIDE, null, 0, false);
	}

    public float GetRemaining()
    {
        // The result is positive while the bar still has XP to fill, and 0 or negative once it has
        // reached the target.
        return m_target - m_barValue;
    }
}
