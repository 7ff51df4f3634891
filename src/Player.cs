/*
 * Drives the player character: it loads the equipped guns and items from saved player data, tracks
 * ammo, health, armour and speed, moves and flips the Spine skeleton, and fires weapons from
 * Update while isFire is set. Start must run first, because it fills the equipped lists, selects
 * gun 0 and gives the slots to the HUD. SelectGun sets currentWeapon, which the movement, firing
 * and reload methods read. Every speed change goes through ForceChangeSpeed, which calls MoveLeft,
 * MoveRight or an idle method again so the new velocity is applied. DOTween sequences undo timed
 * item perks, and SaveGunState writes ammo counts back into the shared GameContext data before
 * saving it.
 */
using UnityEngine;
using Spine;
using DG.Tweening;

/// <summary>
/// Extends Charactor; inherited fields such as hp, power, speed, currentHp, moveState, faceLeft,
/// skeletonAnimation and myTransform are used here but not declared here.
/// </summary>
public class Player : Charactor
{
    public delegate void MovementDelegate();
    public delegate void AttackDelegate();

    /// <summary>
    /// EventStop fires when the player enters the stop state and on death; EventMove fires when a
    /// move direction is taken up. Both are checked for null before they are invoked.
    /// </summary>
    public MovementDelegate EventStop;
    public MovementDelegate EventMove;
    /// <summary>
    /// gunTip and shellShot get a new boneName for each weapon; shotTip marks where bullets spawn
    /// and bulletShellTip where shells drop.
    /// </summary>
    public BoneFollower gunTip;
    public BoneFollower shellShot;
    public BoneFollower shotTip;
    public BoneFollower bulletShellTip;

    private MeshRenderer reloadButton;

    [System.NonSerializedAttribute]
    public tk2dSprite itemIcon;
    public MeshRenderer itemMesh;

    private HudManager hudManager;

    /// <summary>
    /// Filled in Start from the equipped entries of the saved data, in saved order; HUD slot
    /// indices and selectedGunIndex use the same indices.
    /// </summary>
    public Weapon[] equipedGunList;
    public EquipmentItem[] equipedItemList;
    /// <summary>
    /// Base armour percentage; currentAmor goes back to this value when an armour item expires.
    /// </summary>
    public float amor;

    private int itemTimeUpIndex = 0;
    private int selectedGunIndex = 0;

    /// <summary>
    /// Percentage bonus from an active speed item, zero when there is none; SelectGun adds speed
    /// times this value over 100 to the new gun's speed.
    /// </summary>
    private float currentItemSpeed;
    
    /// <summary>
    /// Armour percentage in use; UsingItem keeps it at or below 100, and Hurt scales damage by (100
    /// minus currentAmor) over 100.
    /// </summary>
    private float currentAmor;
    private float currentItemPower;
    /// <summary>
    /// Time.time at or after which Update may fire the next shot.
    /// </summary>
    private float nextFire;
    private float fireRateDelay;
    private float beforShootRotation;
    /// <summary>
    /// Set by Fire and cleared by StopFiring; while it stays true, Update fires again each time
    /// nextFire is reached.
    /// </summary>
    private bool isFire;
    private Bone shootBone;
    private Weapon currentWeapon;
    /// <summary>
    /// The reload button blink sequence, built once in BlinkReload and restarted on later calls.
    /// </summary>
    private DG.Tweening.Tween blinkTween;
    private Rigidbody2D rigidBody2D;
    /// <summary>
    /// False while the reload blink plays; Fire and BlinkReload start no new blink until it
    /// completes.
    /// </summary>
    private bool blinkReloadFinish = true;

    void Start()
    {
        // hudManager and the reload button are read first because SelectGun, InitWeapon and
        // BlinkReload use them.
        hudManager = GameManager.Instance.HudManager;
        reloadButton = hudManager.GetReloadButtonMesh();
        PlayerData playerPrefData = GameContext.Instance.playerData;
        
        hp = GameContext.Instance.Level.playerHp;
        //get equiped gun and item from loaded data save earlier
        GetEquipGunList(ref playerPrefData);
        GetEquipItemList(ref playerPrefData);
       
        // The current values start from the base stats, with hp taken from the level just above.
        currentHp = hp;
        currentPower = power;
        currentSpeed = speed;
        currentAmor = amor;
        isAlive = true;
        SelectGun(0);
        IdleRight();
        hudManager.UpdateHpBar();
        rigidBody2D = GetComponent<Rigidbody2D>();
        hudManager.AssignGunSlot(equipedGunList);
        hudManager.AssignItemSlot(equipedItemList);
        InitWeapon();
    }

    /// <summary>
    /// A gun with both counts at zero is treated as never loaded. For example, capacity 90 and
    /// bulletsPerShot 30 give 30 in BulletLeft and 60 in BulletMax. Only guns report their counts
    /// to the HUD, at their slot index.
    /// </summary>
    void InitWeapon()
    {
        for (int i = 0; i < equipedGunList.Length; i++)
        {
            if (equipedGunList[i].BulletMax == 0 && equipedGunList[i].BulletLeft == 0)
            {
                equipedGunList[i].BulletMax = equipedGunList[i].capacity - equipedGunList[i].bulletsPerShot;
                equipedGunList[i].BulletLeft = equipedGunList[i].bulletsPerShot;
            }

            if (IsGun(equipedGunList[i]))
            {
                hudManager.UpdateCurrentBulletInfo(i, equipedGunList[i].BulletLeft, equipedGunList[i].BulletMax);
            }
        }
    }

    /// <summary>
    /// Moves bullets from BulletMax into BulletLeft until BulletLeft reaches bulletsPerShot. With
    /// bulletsPerShot 30, BulletLeft 12 and BulletMax 50, 18 are missing, which leaves 30 and 32.
    /// With BulletMax 10 instead, BulletLeft becomes 22 and BulletMax 0. Nothing happens when
    /// BulletMax is zero.
    /// </summary>
    void InitGunBullet(Weapon gun)
    {
        if (gun.BulletMax > 0)
        {
            int missBullet = gun.bulletsPerShot - gun.BulletLeft;
            if (gun.BulletMax >= missBullet)
            {
                gun.BulletMax = gun.BulletMax - missBullet;
                gun.BulletLeft = gun.BulletLeft + missBullet;
            }
            else
            {
                gun.BulletLeft = gun.BulletLeft + gun.BulletMax;
                gun.BulletMax = 0;
            }
        }
    }

    /// <summary>
    /// Acts only for a gun whose BulletLeft differs from bulletsPerShot. If BulletMax has bullets,
    /// it refills through InitGunBullet. If not, it buys a full capacity for capacity times
    /// bulletCost coins (capacity 90 with bulletCost 2 costs 180). The purchase needs strictly more
    /// coins than the cost; otherwise a popup opens.
    /// </summary>
    public void ReloadWeapon()
    {
        if (!isAlive) return;

        if (currentWeapon.BulletLeft != currentWeapon.bulletsPerShot && IsGun(currentWeapon))
        {
            if (currentWeapon.BulletMax > 0)
            {
                InitGunBullet(currentWeapon);
                SoundManager.PlaySfx("gun-cocking-01");
            }
            else
            {
                int cost = currentWeapon.capacity * currentWeapon.bulletCost;
                if (cost < PrefManager.CurrentCoin)
                {
                    PrefManager.SaveCurrentCoin(PrefManager.CurrentCoin - cost);
                    hudManager.UpdateCoin();
                    // The purchase sets the counts outright, so bullets still loaded are replaced,
                    // not added: BulletLeft becomes bulletsPerShot and BulletMax becomes capacity
                    // minus that.
                    currentWeapon.BulletMax = currentWeapon.capacity;
                    currentWeapon.BulletLeft = currentWeapon.bulletsPerShot;
                    currentWeapon.BulletMax -= currentWeapon.BulletLeft;
                    SoundManager.PlaySfx("gun-cocking-01");
                }
                else
                {
                    var popup = Utils.FindOrLoadResource<Popup1Manager>("Popup1Manager");
                    // The callback runs when a button is pressed: it sets timeScale to 0 while the
                    // popup hides, then back to 1 once hiding has finished.
                    popup.ShowPopup("Info", "Not enough money. Go shop to buy more", (name) =>
                    {
                        Time.timeScale = 0;
                        popup.Hide(() =>
                        {
                            Time.timeScale = 1;
                        });
                    });
                }
            }

            hudManager.UpdateCurrentBulletInfo(selectedGunIndex, currentWeapon.BulletLeft, currentWeapon.BulletMax);
        }
    }

    /// <summary>
    /// Ignored when the player is dead or the index is past the list. The new gun's speed is
    /// moveSpeedRatio over 100 plus the item bonus: ratio 150, speed 2 and an item bonus of 20 give
    /// 1.5 + 0.4 = 1.9. Power becomes the gun's power, and the bone followers and the track 0
    /// animation switch to names that start with the gun name.
    /// </summary>
    public void SelectGun(int index)
    {
        if (!isAlive || index >= equipedGunList.Length) return;
        SoundManager.PlaySfx("change_weapon", 1.0f, SoundInterruptType.DontInterrupt);
        selectedGunIndex = index;
        currentWeapon = equipedGunList[selectedGunIndex];

        currentSpeed = currentWeapon.moveSpeedRatio / 100.0f;
        currentSpeed = currentSpeed + speed * currentItemSpeed / 100;

        power = currentWeapon.power;
        ChangeShellShot(currentWeapon);
        ChangeGunTip(currentWeapon);

        // Only Stop and the two moving states swap the looping animation; any other state keeps
        // the current one.
        switch (moveState)
        {
            case MoveState.Stop:
                {
                    skeletonAnimation.state.SetAnimation(0, currentWeapon.name + "_idle", true);
                }
                break;
            case MoveState.MovingLeft:
            case MoveState.MovingRight:
                {
                    skeletonAnimation.state.SetAnimation(0, currentWeapon.name + "_walk", true);
                }
                break;
        }
        if (IsGun(currentWeapon))
        {
            hudManager.UpdateCurrentBulletInfo(selectedGunIndex, currentWeapon.BulletLeft, currentWeapon.BulletMax);
        }
        // Applied last, so the velocity is set again in the current direction at the new gun's
        // speed.
        ForceChangeSpeed(currentSpeed);
    }

    public float CurrentAmor
    {
        get { return currentAmor; }
    }

    public Weapon Weapon
    {
        get { return currentWeapon; }
    }
    public void StopFiring()
    {
        isFire = false;
    }

    /// <summary>
    /// Returns the item once it is applied, or null when the game has ended, the player is dead or
    /// the item is null. Hp items add a share of base hp at once (hp 200 with hpPercentage 25 adds
    /// 50). Power, armour and speed items show the icon and are undone after item.timeUp seconds.
    /// Bomb and gun support items only show the icon.
    /// </summary>
    public EquipmentItem UsingItem(EquipmentItem item)
    {
        if (GameManager.Instance.IsGameEnd)
        {
            return null;
        }

        if (isAlive && item != null)
        {
            bool willShowIcon = false;
            switch (item.type)
            {
                case SlotType.Hp:
                    {
                        currentHp = currentHp + hp * item.hpPercentage / 100.0f;
                        hudManager.BlinkHpBar();
                    }
                    break;
                case SlotType.Power:
                    {
                        willShowIcon = true;
                        currentItemPower = item.power;
                        ShowEquipIcon(item.name);
                    }
                    break;
                case SlotType.Amor:
                    {
                        willShowIcon = true;
                        currentAmor = item.amor;
                        // Capped at 100 because Hurt uses 100 minus currentAmor; at 100 a hit
                        // takes no hp.
                        if (currentAmor > 100.0f)
                        {
                            currentAmor = 100.0f;
                        }
                        ShowEquipIcon(item.name);
                    }
                    break;
                case SlotType.Speed:
                    {
                        willShowIcon = true;
                        currentItemSpeed = item.speed;
                        // Adds to the speed in use rather than working it out again: currentSpeed
                        // 1.5, speed 2 and item.speed 20 give 1.9.
                        float newSpeed = currentSpeed + speed * item.speed / 100.0f;
                        ShowEquipIcon(item.name);
                        ForceChangeSpeed(newSpeed);
                    }
                    break;
                case SlotType.SuportBomb:
                    {
                        ShowEquipIcon(item.name);
                    }
                    break;
                case SlotType.SuportGun:
                    {
                        ShowEquipIcon(item.name);
                    }
                    break;
            }

            if (willShowIcon) // is an item has perk
            {
                // A DOTween sequence waits timeUp seconds, then hides the icon and reverses the
                // perk. Each use of an item starts its own sequence.
                DG.Tweening.Sequence seq = DG.Tweening.DOTween.Sequence();
                seq.AppendInterval(item.timeUp);
                seq.AppendCallback(() =>
                {
                    HideEquipIcon();
                    switch (item.type)
                    {
                        case SlotType.Power:
                            {
                                currentItemPower = 0;
                            }
                            break;
                        case SlotType.Amor:
                            {
                                // Armour goes back to the base value, not to the value it had
                                // before the item.
                                currentAmor = amor;
                            }
                            break;
                        case SlotType.Speed:
                            {
                                // The expiry subtracts from the currentSpeed of that moment and
                                // clears the bonus that SelectGun adds to a new gun's speed.
                                currentItemSpeed = 0;
                                float newSpeed = currentSpeed - speed * item.speed / 100.0f;
                                ForceChangeSpeed(newSpeed);
                            }
                            break;
                        case SlotType.SuportBomb:
                            {
                            }
                            break;
                        case SlotType.SuportGun:
                            {
                            }
                            break;
                    }
                    itemTimeUpIndex++;
                });
            }
            return item;
        }
        return null;
    }

    /// <summary>
    /// An empty gun with no blink running only blinks the reload button. Otherwise isFire is set
    /// and Update does the shooting, including what happens when the gun is empty.
    /// </summary>
    public void Fire()
    {
        if (IsGun(currentWeapon) && currentWeapon.BulletLeft <= 0 && blinkReloadFinish)
        {
            BlinkReload();
        }
        else
        {
            isFire = true;
        }
    }


    public float CurrentItemPower
    {
        get { return currentItemPower; }
    }

    /// <summary>
    /// Copies each equipped gun's counts onto every saved weapon with the same name in
    /// GameContext.Instance.playerData, then writes that data through PrefManager. A gun with no
    /// matching name is not saved.
    /// </summary>
    public void SaveGunState()
    {
        PlayerData data = GameContext.Instance.playerData;
        for (int i = 0; i < equipedGunList.Length; i++)
        {
            for (int j = 0; j < data.weaponList.Length; j++)
            {
                if (data.weaponList[j].name == equipedGunList[i].name)
                {
                    data.weaponList[j].BulletMax = equipedGunList[i].BulletMax;
                    data.weaponList[j].BulletLeft = equipedGunList[i].BulletLeft;
                }
            }
        }
        PrefManager.SavePlayerData(data);
    }

    /// <summary>
    /// Works in two passes: it counts the equipped entries to size the array, then copies them in
    /// saved order. An empty source gives an empty array.
    /// </summary>
    private void GetEquipItemList(ref PlayerData playerData)
    {
        int count = 0;
        for (int i = 0; i < playerData.itemList.Length; i++)
        {
            if (playerData.itemList[i].equiped)
            {
                count++;
            }
        }

        equipedItemList = new EquipmentItem[count];
        int k = 0;
        for (int i = 0; i < playerData.itemList.Length; i++)
        {
            if (playerData.itemList[i].equiped)
            {
                equipedItemList[k] = playerData.itemList[i];
                k++;
            }
        }
    }

    /// <summary>
    /// equipedGunList follows the order of weaponList, so slot 0, which Start selects, is the first
    /// equipped weapon in the saved data.
    /// </summary>
    private void GetEquipGunList(ref PlayerData playerData)
    {
        int count = 0;
        for (int i = 0; i < playerData.weaponList.Length; i++)
        {
            if (playerData.weaponList[i].equiped)
            {
                count++;
            }
        }

        equipedGunList = new Weapon[count];
        int k = 0;
        for (int i = 0; i < playerData.weaponList.Length; i++)
        {
            if (playerData.weaponList[i].equiped)
            {
                equipedGunList[k] = playerData.weaponList[i];
                k++;
            }
        }
    }

    /// <summary>
    /// Fires at most once per frame, when isFire is set and Time.time has reached nextFire. An
    /// empty gun plays the bolt sound and blinks the reload button without moving nextFire.
    /// Otherwise the gap between shots is 60 over fireRate seconds, so a fireRate of 600 gives 0.1.
    /// </summary>
    void Update()
    {
        if (isFire && Time.time >= nextFire)
        {
            if (isAlive)
            {
                if (IsGun(currentWeapon) && currentWeapon.BulletLeft <= 0)
                {
                    SoundManager.PlaySfx("aug_boltpull", 1, SoundInterruptType.DontInterrupt);
                    BlinkReload();
                }
                else
                {
                    float fireRate = 60.0f / currentWeapon.fireRate;
                    nextFire = Time.time + fireRate;
                    // The shoot animation plays once on track 1, on top of the idle or walk loop
                    // on track 0.
                    skeletonAnimation.state.SetAnimation(1, currentWeapon.name + "_shoot", false);
                    if (IsGun(currentWeapon))
                    {
                        // Only guns spend ammo; other weapons fire without limit.
                        currentWeapon.BulletLeft--;
                        hudManager.UpdateCurrentBulletInfo(selectedGunIndex, currentWeapon.BulletLeft, currentWeapon.BulletMax);
                    }
                    // Weapons are told apart by name: FL-X1 uses Saw, GF-X0 uses Beat 0.3 s later,
                    // and every other weapon uses Shoot.
                    if (currentWeapon.name == "FL-X1")
                    {
                        Saw();
                    }
                    else if (currentWeapon.name == "GF-X0")
                    {
                        DG.Tweening.Sequence seq = DG.Tweening.DOTween.Sequence();
                        seq.AppendInterval(0.3f);
                        seq.AppendCallback(() =>
                        {
                            Beat();
                        });
                    }
                    else
                    {
                        Shoot();
                    }
                }
            }
        }
    }

    void Saw()
    {
        if (GameManager.Instance.IsGameEnd)
        {
            return;
        }

        SoundManager.PlaySfx("chainsaw");
        // Spawns the bullet at shotTip and calls SimulateBullet, where Shoot calls StartMove.
        var bullet = PoolUtil.Spawn<Bullet>("GamePool", "Bullet", shotTip.transform.position);
        bullet.SimulateBullet(faceLeft, currentWeapon);
    }

    void Beat()
    {
        if (GameManager.Instance.IsGameEnd)
        {
            return;
        }
        SoundManager.PlaySfx("baseball");

        var bullet = PoolUtil.Spawn<Bullet>("GamePool", "Bullet", shotTip.transform.position);
        // Parented to shotTip so the bullet follows the bone after it spawns.
        bullet.transform.parent = shotTip.transform;
        bullet.SimulateBullet(faceLeft, currentWeapon);
    }

    void Shoot()
    {
        if (GameManager.Instance.IsGameEnd)
        {
            return;
        }

        // The bullet starts at the player's x position and the shot tip's height.
        Vector3 startPos = new Vector3(myTransform.position.x, shotTip.transform.position.y, 0);

        var bullet = PoolUtil.Spawn<Bullet>("GamePool", "Bullet", startPos);
        bullet.StartMove(faceLeft, currentWeapon);

        var shell = PoolUtil.Spawn<BulletShell>("GamePool", "BulletShell", bulletShellTip.transform.position);
        shell.Fall(FaceLeft, currentWeapon.bulletType);

        // Invoke finds OnFallGround by its name, so renaming that method silences the shell sound.
        Invoke("OnFallGround", 0.5f);

        SoundManager.PlaySfx(currentWeapon.name);
    }

    void OnFallGround()
    {
        SoundManager.PlaySfx("empty-bullet-shell-fall-02", 1.0f, SoundInterruptType.Interrupt);
    }

    /// <summary>
    /// Damage is zombie.power scaled by the share armour does not block: power 20 against 25 armour
    /// takes 15 hp. If hp falls to zero or below, it is clamped to 0 and Death runs; otherwise the
    /// hurt sound plays.
    /// </summary>
    public void Hurt(Zombie zombie)
    {
        if (!isAlive || GameManager.Instance.IsGameEnd)
        {
            return;
        }

        hudManager.FadeOutBlood();
        currentHp = currentHp - zombie.power * (100.0f - currentAmor) / 100.0f;
        hudManager.UpdateHpBar();

        if (currentHp <= 0)
        {
            currentHp = 0;
            Death();
        }
        else
        {
            SoundManager.PlaySfx("player_hurt");
        }
    }

    /// <summary>
    /// Runs once per life because of the isAlive check. OnGameOver is called before isAlive is
    /// cleared. It then stops the body, fires EventStop, hides the item icon, stops the HUD item
    /// clips and plays the non-looping death animation.
    /// </summary>
    public void Death()
    {
        if (!isAlive)
        {
            return;
        }

        SoundManager.PlaySfx("player_death");

        GameManager.Instance.OnGameOver();

        isAlive = false;

        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        if (EventStop != null)
        {
            EventStop();
        }

        HideEquipIcon();
        
        hudManager.StopAllClipItem();
        skeletonAnimation.state.SetAnimation(0, currentWeapon.name + "_death", false);
    }

    /// <summary>
    /// Does nothing when the game has ended, the player is dead or the player is already moving
    /// right. On this skeleton, flipX true faces right and flipX false faces left.
    /// </summary>
    public void MoveRight()
    {
        if (GameManager.Instance.IsGameEnd)
        {
            return;
        }

        if (!isAlive)
            return;

        if (moveState != MoveState.MovingRight)
        {
            // The walk animation is not set here when coming from Stop. It is set only on a change
            // from another state, such as moving left or the RorceReset that ForceChangeSpeed
            // sets.
            if (moveState != MoveState.Stop)
            {
                skeletonAnimation.state.SetAnimation(0, currentWeapon.name + "_walk", true);
            }

            moveState = MoveState.MovingRight;

            if (EventMove != null)
            {
                EventMove();
            }
            faceLeft = false;
            skeletonAnimation.skeleton.flipX = true;
            rigidBody2D.velocity = currentSpeed * Vector2.right;
        }
    }

    /// <summary>
    /// Stores the new speed, then sets moveState to RorceReset so that the move or idle method's
    /// same-state check passes. That method then applies velocity and animation again for the
    /// current direction. In any other state only currentSpeed changes.
    /// </summary>
    void ForceChangeSpeed(float newSpeed)
    {
        if (!isAlive)
        {
            return;
        }

        currentSpeed = newSpeed;
        if (moveState == MoveState.MovingLeft)
        {
            moveState = MoveState.RorceReset;
            MoveLeft();
        }
        else if (moveState == MoveState.MovingRight)
        {
            moveState = MoveState.RorceReset;
            MoveRight();
        }
        else if (moveState == MoveState.Stop)
        {
            moveState = MoveState.RorceReset;
            if (faceLeft)
            {
                IdleLeft();
            }
            else
            {
                IdleRight();
            }
        }
    }

    /// <summary>
    /// Mirror of MoveRight: faces left with flipX false and sets the velocity to minus currentSpeed
    /// along x.
    /// </summary>
    public void MoveLeft()
    {
        if (GameManager.Instance.IsGameEnd)
        {
            return;
        }

        if (!isAlive)
            return;

        if (moveState != MoveState.MovingLeft)
        {
            if (moveState != MoveState.Stop)
            {
                skeletonAnimation.state.SetAnimation(0, currentWeapon.name+"_walk", true);
            }

            moveState = MoveState.MovingLeft;
            if (EventMove != null)
            {
                EventMove();
            }
            faceLeft = true;
            skeletonAnimation.skeleton.flipX = false;
            rigidBody2D.velocity = (-1) * currentSpeed * Vector2.right;
        }
    }

    /// <summary>
    /// Stops the body and loops the current gun's idle animation facing right; ignored if the
    /// player is dead or already stopped.
    /// </summary>
    public void IdleRight()
    {
        if (!isAlive)
            return;

        if (moveState != MoveState.Stop)
        {
            moveState = MoveState.Stop;

            if (EventStop != null)
            {
                EventStop();
            }
            faceLeft = false;
            skeletonAnimation.skeleton.flipX = true;
            skeletonAnimation.state.SetAnimation(0, currentWeapon.name + "_idle", true);
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }

    public void IdleLeft()
    {
        if (!isAlive)
            return;
        if (moveState != MoveState.Stop)
        {
            moveState = MoveState.Stop;

            if (EventStop != null)
            {
                EventStop();
            }
            faceLeft = true;
            skeletonAnimation.skeleton.flipX = false;

            skeletonAnimation.state.SetAnimation(0, currentWeapon.name + "_idle", true);
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// itemIcon picks its sprite by name, so an item's name has to match a sprite the icon can
    /// show.
    /// </summary>
    void ShowEquipIcon(string spriteName)
    {
        itemIcon.SetSprite(spriteName);
        itemMesh.enabled = true;
    }

    void HideEquipIcon()
    {
        itemMesh.enabled = false;
    }

    /// <summary>
    /// Blinks the reload button 3 times. The tween is kept rather than auto-killed so it can be
    /// restarted, and blinkReloadFinish blocks overlapping blinks until OnComplete.
    /// </summary>
    void BlinkReload()
    {
        // Each loop hides the button after 0.1 s and shows it again after another 0.1 s, so the
        // three loops take 0.6 s and end with the button shown.
        if (blinkReloadFinish)
        {
            if (blinkTween == null)
            {
                blinkReloadFinish = false;
                DG.Tweening.Sequence seq = DG.Tweening.DOTween.Sequence()
                    .AppendInterval(0.1f)
                    .AppendCallback(() => reloadButton.enabled = false)
                    .AppendInterval(0.1f)
                    .AppendCallback(() => reloadButton.enabled = true)
                    .SetLoops(3)
                    .SetAutoKill(false);

                blinkTween = seq.OnComplete(() => blinkReloadFinish = true);
            }
            else
            {
                blinkReloadFinish = false;
                // Restart plays the kept sequence again from the start; OnComplete then sets the
                // flag back to true.
                if (blinkTween.IsActive())
                {
                    blinkTween.Restart();
                }
            }
        }
    }

    #region Animation Event
    /// <summary>
    /// For a state whose text contains shoot on track 0, spawns a bullet at shotTip that moves in
    /// the direction the player faces.
    /// </summary>
    void AnimationEventDel(Spine.AnimationState state, int trackIndex)
    {
        if (state.ToString().Contains("shoot") && trackIndex == 0)
        {
            var bullet = PoolUtil.Spawn<Bullet>("GamePool", "Bullet", shotTip.transform.position);
            if (faceLeft)
            {
                bullet.StartMove(true, currentWeapon);
            }
            else
            {
                bullet.StartMove(false, currentWeapon);
            }
        }
    }

    #endregion

    #region Private method
    /// <summary>
    /// Clears the resolved bone so the follower takes up the bone named after the new gun.
    /// </summary>
    void ChangeGunTip(Weapon weapon)
    {
        gunTip.bone = null;
        gunTip.boneName = weapon.name + "_guntip";
    }

    void ChangeShellShot(Weapon weapon)
    {
        shellShot.bone = null;
        shellShot.boneName = weapon.name + "_shellshot";
    }

    /// <summary>
    /// Only WeaponType.Gun spends ammo and shows bullet counts.
    /// </summary>
    bool IsGun(Weapon weapon)
    {
        return weapon.type == WeaponType.Gun;
    }
    #endregion
}

/// <summary>
/// Saved player state, serialized to JSON by PrefManager; each weapon and item entry carries its
/// own equiped flag, and weapons also carry their ammo counts.
/// </summary>
public class PlayerData
{
    public Weapon[] weaponList;
    public EquipmentItem[] itemList;
    public ShopItemData[] shopItemData;
}
