/*
 * Runs the end-of-level screen. UpdateInfo must run first: it fills the labels and sets a one-shot
 * flag that Show checks and clears. Show then reports the result to analytics and plays win or
 * defeat music; a win outside money mode also either advances the saved day or marks the final
 * day. The button handlers hide the screen and act in the Hide callback, going home, showing a
 * closing popup or reloading for a retry. isGameEnd carries a final-day win from Show to
 * OnHomeClick.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class EndGameManager : BaseUIManager
{
    public UILabel health;
    public UILabel kill;
    public UILabel time;
    public UILabel bonus;
    public UILabel coin;
    public UILabel gem;

    public bool isDefeat;
    /// <summary>
    /// Set by UpdateInfo and cleared by Show, so each Show needs a fresh UpdateInfo call. While the
    /// flag is set, further UpdateInfo calls leave the labels unchanged.
    /// </summary>
    private bool infoUpdate = false;
    /// <summary>
    /// Set only on a win outside money mode when CurrentDay is already 30 or more.
    /// </summary>
    private bool isGameEnd = false;
    public UISprite popupTitle;

    public override void Show(Action callbackWhenFinish)
    {
        Player player = FindObjectOfType<Player>();
        // Runs before the infoUpdate check, so the gun state is saved even when Show logs the
        // error and returns early.
        player.SaveGunState();

        if (!infoUpdate)
        {
            Debug.LogError("UpdateInfo must called first!");
            return;
        }

        // Clearing the flag here makes it one-shot: a second Show without a new UpdateInfo logs
        // the error and returns.
        infoUpdate = false;

        base.Show(callbackWhenFinish);

        if (!isDefeat)
        {//win
            if (!PrefManager.IsMakeMoneyMode)
            {
                GoogleAnalyticManager.Instance.ReportEvent(EventCategory.LevelPassed, "Level:" + PrefManager.CurrentDay + ", StartCoin:" + GameManager.Instance.startingTotalCoins + ", Coin:" + PrefManager.CurrentCoin + ", Gem:" + PrefManager.CurrentGem + ", Time:" + GameManager.Instance.totalTime + ", Zombie:" + GameManager.Instance.killedZombieCount);
            }
            else
            {
                GoogleAnalyticManager.Instance.ReportEvent(EventCategory.LevelMoney, "Level:" + PrefManager.CurrentDay + ", StartCoin:" + GameManager.Instance.startingTotalCoins + ", Coin:" + PrefManager.CurrentCoin + ", Gem:" + PrefManager.CurrentGem + ", Time:" + GameManager.Instance.totalTime + ", Zombie:" + GameManager.Instance.killedZombieCount);
            }

            SoundManager.PlayMusic("win");

            if (!PrefManager.IsMakeMoneyMode)
            {
                // Days below 30 advance by one and the level is loaded at once. From day 30 on,
                // the day stays as it is and isGameEnd is set. Money mode never changes the day.
                if (PrefManager.CurrentDay < 30)
                {
                    PrefManager.SaveCurrentDay(PrefManager.CurrentDay + 1);
                    GameContext.Instance.LoadLevel();
                }
                else
                {
                    isGameEnd = true;
                }
            }
        }
        else
        {//fail
            SoundManager.PlayMusic("defeat");

            if (!PrefManager.IsMakeMoneyMode)
            {
                GoogleAnalyticManager.Instance.ReportEvent(EventCategory.LevelFail, "Level:" + PrefManager.CurrentDay + ", StartCoin:" + GameManager.Instance.startingTotalCoins + ", Coin:" + PrefManager.CurrentCoin + ", Gem:" + PrefManager.CurrentGem + ", Time:" + GameManager.Instance.totalTime + ", Zombie:" + GameManager.Instance.killedZombieCount);
            }
            else
            {
                GoogleAnalyticManager.Instance.ReportEvent(EventCategory.LevelMoney, "Level:" + PrefManager.CurrentDay + ", StartCoin:" + GameManager.Instance.startingTotalCoins + ", Coin:" + PrefManager.CurrentCoin + ", Gem:" + PrefManager.CurrentGem + ", Time:" + GameManager.Instance.totalTime + ", Zombie:" + GameManager.Instance.killedZombieCount);
            }
        }
    }

    public void OnFacebookClick()
    {
        GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "InviteVictoryClick");
        BPSocial.Instance.InviteFriend((action, state) =>
        {
            if (action == ActionFacebook.InviteFriend)
            {
                GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "InviteVictory" + state);
            }
        });
    }

    public void UpdateInfo(int health, int kill, int time, int bonus, int coin, int gem)
    {
        if (!infoUpdate)
        {
            infoUpdate = true;
            this.health.text = health + " %";
            this.kill.text = kill.ToString();
            // Splits total seconds into zero-padded minutes and seconds. For example, 125 gives m
            // = 2 and s = 5, shown as "02 : 05".
            int m = time / 60;
            int s = time - m * 60;
            this.time.text = (m < 10 ? "0" + m : m.ToString()) + " : " + (s < 10 ? "0" + s : s.ToString());
            this.bonus.text = bonus.ToString();
            this.coin.text = coin.ToString();
            this.gem.text = gem.ToString();
        }
    }

    public void OnHomeClick()
    {
        SoundManager.PlaySfx("buttonclick");
        Hide(() =>
        {
            // Read only after Hide finishes. A final-day win shows the closing popup and then
            // loads HomeScene; otherwise the Home button event is dispatched.
            if (isGameEnd)
            {
                var popup = Utils.FindOrLoadResource<Popup1Manager>("Popup1Manager");
                popup.ShowPopup("System", "Congrats! You have survived from zombie attack for a month. Zombie War is coming soon...", (name) =>
                {
                    popup.Hide(() =>
                    {
                        Application.LoadLevel("HomeScene");
                    });
                });
            }
            else
            {
                DispatchTweenForButtonFinishEvent(ButtonName.Home);
            }
        });
    }

    public void OnRetryClick()
    {
        SoundManager.PlaySfx("buttonclick");
        Hide(() =>
        {
            DispatchTweenForButtonFinishEvent(ButtonName.Retry);
            // The level is loaded through GameContext before the switch to the loading scene.
            GameContext.Instance.LoadLevel();
            Application.LoadLevel("LoadingScene");
        });
    }
}
