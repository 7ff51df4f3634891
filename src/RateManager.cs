/*
 * Rating prompt that decides when to show itself from PlayerPrefs flags and saved dates.
 * ConfigRate must be called before Show. Show displays the panel only when enough time has passed
 * and the player has neither rated nor declined, and it records when it was shown. The three
 * buttons open the store page and mark the game rated, put the prompt off by saving the time
 * again, or mark never; each sends its ButtonName after the panel hides.
 */
using UnityEngine;
using System;

public class RateManager : BaseUIManager 
{
    #region local value

    public UILabel rateContent;

    /// <summary>
    /// Day thresholds, converted to milliseconds by ConfigRate.
    /// </summary>
    private long minDayUntilNextPrompInMilisecond;
    private long minDayToPrompInMilisecond;

    private bool configed;

    #endregion

    /// <summary>
    /// Only the first call takes effect; later calls return this unchanged so calls can be chained.
    /// Each day count is cast to long before it is multiplied by the length of a day in
    /// milliseconds.
    /// </summary>
    public RateManager ConfigRate(float minDayToPrompRate, float minDayUntilNextPromp, string content = null)
    {
        if (!configed)
        {
            configed = true;
            if (!string.IsNullOrEmpty(content))
            {
                rateContent.text = content;
            }

            minDayToPrompInMilisecond = (long)minDayToPrompRate * Utils.DateUtils.DayInMiliSeconds;
            minDayUntilNextPrompInMilisecond = (long)minDayUntilNextPromp * Utils.DateUtils.DayInMiliSeconds;
        }
        return this;
    }

    public override void Show(Action callbackWhenFinish = null)
    {
        if (!configed)
        {
            Debug.LogError("ConfigRate is not configed!");
        }
        else if (IsCanShow)
        {
            // The time of this prompt starts the wait for the next one.
            Utils.SaveDate("lastRateShow", System.DateTime.UtcNow);
            base.Show(callbackWhenFinish);
        }
        else
        {
            // When the prompt is not shown, its game object is deactivated.
            gameObject.SetActive(false);
        }
    }

    public bool IsCanShow
    {
        get
        {
            // TimePassed is evaluated first and has side effects, so the first-check date is saved
            // even for a player who has rated or declined.
            if (TimePassed && !IsRated && !IsNeverRate)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public void OnRateClick()
    {
        Application.OpenURL("market://details?id=com.calratix.zombie_war");
        PlayerPrefs.SetInt("rated", 1);
        Hide(() => 
        {
            DispatchTweenForButtonFinishEvent(ButtonName.RateNow);
        });
    }

    public void OnRemindLaterClick()
    {
        Utils.SaveDate("lastRateShow", System.DateTime.UtcNow);
        Hide(() => 
        {
            DispatchTweenForButtonFinishEvent(ButtonName.RateLater);
        });
    }

    public void OnNoClick()
    {
        PlayerPrefs.SetInt("neverRate", 1);
        Hide(() => 
        {
            DispatchTweenForButtonFinishEvent(ButtonName.No);
        });
    }

    private bool IsNeverRate
    {
        get
        {
            return PlayerPrefs.GetInt("neverRate", 0) == 1 ? true : false;
        }
    }

    private bool IsRated
    {
        get
        {
            return PlayerPrefs.GetInt("rated", 0) == 1 ? true : false;
        }
    }

    /// <summary>
    /// The very first evaluation only saves the first-check date and returns false. Once the
    /// minimum days from that date have passed, the first-launch flag is cleared and true is
    /// returned that one time. After that, the wait since lastRateShow must also have passed.
    /// </summary>
    private bool TimePassed
    {
        get
        {
            if (IsFirtCheck == false)
            {
                if (MinDayPrompPassed)
                {
                    if (IsFirtLauch)
                    {
                        PlayerPrefs.SetInt("firtRateLaunch", 0);
                        return true;
                    }
                    else
                    {
                        if (MinDayUtilNextPrompPassed)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    private bool IsFirtLauch
    {
        get 
        {
            return PlayerPrefs.GetInt("firtRateLaunch", 1) == 1 ? true : false;
        }
    }

    private bool MinDayUtilNextPrompPassed
    {
        get
        {
            if (Utils.DateUtils.DateTimeToMillis(Utils.GetDate("lastRateShow")) + minDayUntilNextPrompInMilisecond < Utils.DateUtils.CurrentTimeMilliseconds)
            {
                return true;
            }
            return false;
        }
    }

    private bool MinDayPrompPassed
    {
        get
        {
            // Passes once firtRateCheck plus the minimum wait is at or before the current time in
            // milliseconds.
            if (Utils.DateUtils.DateTimeToMillis(Utils.GetDate("firtRateCheck")) + minDayToPrompInMilisecond > Utils.DateUtils.CurrentTimeMilliseconds)
            {
                return false;
            }
            return true;
        }
    }

    private bool IsFirtCheck
    {
        get
        {
            // A stored date equal to Jan1St1970 counts as no first check yet: the current time is
            // saved, and TimePassed returns false.
            if (Utils.GetDate("firtRateCheck") == Utils.DateUtils.Jan1St1970)
            {
                Utils.SaveDate("firtRateCheck", System.DateTime.UtcNow);
                return true;
            }
            return false;
        }
    }
}
