// Builds the level scene as its scene file would in Unity: the objects, their components, the
// inspector values and the buttons' listeners. No scene file exists here, so this is it.
using System.Collections.Generic;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class LevelScene
{
    /// <summary>
    /// These layer numbers are used twice: PlayerBody and Wall are put on them, and each enemy's
    /// sight turns them into bit masks. So the constants and the objects' layers must stay in step.
    /// </summary>
    public const int PlayerLayer = 8, ObstacleLayer = 9;

    // Unloads whatever was there, builds the scene and runs its first frame, as loading it does.
    public static void Build()
    {
        Engine.Reset();
        var camera = Make("MainCamera");
        // Unity's Camera.main looks the camera up by this tag.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 5, -10);

        var manager = Make("GameManager");
        // AudioManager plays through GetComponent<AudioSource>() on its own object, so the source
        // has to be on this same GameManager object.
        manager.AddComponent<AudioSource>();
        var audio = manager.AddComponent<AudioManager>();
        audio.buttonTapClip = Named<AudioClip>("ButtonTap");
        audio.gameoverClip = Named<AudioClip>("Gameover");
        audio.levelCompleteClip = Named<AudioClip>("LevelComplete");
        audio.starClip = Named<AudioClip>("Star");
        var menu = manager.AddComponent<Mainmenu>();
        var gameover = manager.AddComponent<Gameover>();
        // Timer calls GetComponent<Gameover>() when time runs out, so Gameover must sit on the
        // same object as Timer, as it does here.
        var timer = manager.AddComponent<Timer>();
        // Timer.Start copies levelTime into timeLeft, so a level lasts 120 seconds.
        // GrantExtraTimer adds extraTime to what is left, so 40 seconds left become 70.
        timer.levelTime = 120;
        timer.extraTime = 30;
        var completion = manager.AddComponent<LevelCompletion>();
        manager.AddComponent<RewardCriteria>();
        // In Unity, Start runs before the object's first frame, not at AddComponent. The count
        // that EnemiesCount.Start takes of objects tagged Enemy therefore sees the three enemies
        // made below.
        manager.AddComponent<EnemiesCount>();
        var tips = manager.AddComponent<TipsManager>();
        manager.AddComponent<FPSDisplay>();
        var shop = manager.AddComponent<WeaponUpgrades>();
        // The Play Games component is kept in a local because the Play Games panel's buttons below
        // are bound to its methods.
        var playGames = Make("PlayGames").AddComponent<GooglePlayGameServiceScript>();
        Make("Ads").AddComponent<AdsMobMangr>();
        Make("Analytics").AddComponent<GoogleAnalyticsV4>();

        var music = Make("BGMusic");
        // BGMusic sets the volume of the AudioSource on its own object, so slowVolume 0.2 and
        // highVolume 1 act on this source, not the GameManager's.
        music.AddComponent<AudioSource>();
        var volumes = music.AddComponent<BGMusic>();
        volumes.slowVolume = 0.2f;
        volumes.highVolume = 1f;

        var player = Make("Player");
        // CustomControls.Respawn sets the tag back to Player, so the two must agree.
        player.tag = "Player";
        // Victory and ApplyRoot reach the Animator through GetComponent, so it must be on the
        // player object itself.
        player.AddComponent<Animator>();
        var controls = player.AddComponent<CustomControls>();
        // GrantArrows adds rewardArrows to arrows, so one reward takes 10 arrows to 20.
        controls.arrows = 10;
        controls.rewardArrows = 10;
        // The respawn effect starts inactive under the player, and RespawnFX switches it on.
        controls.respawnEffect = Make("RespawnFX", player, false);
        // The sight finds the player through this collider; its parent is the target.
        Make("PlayerBody", player).AddComponent<Collider>().gameObject.layer = PlayerLayer;
        // There are nine bows and nine arrows, the same count as the items ShopItems makes for
        // each shop tab. The lists go to the shop at the end of Build.
        var bows = Enumerable.Range(0, 9).Select(i => Make("PlayerBow" + i, player)).ToList();
        var arrows = Enumerable.Range(0, 9).Select(i => Make("PlayerArrow" + i, player)).ToList();

        // All three enemies exist before any friends are set, so each can be given the others.
        var enemies = new List<GameObject>
        {
            Enemy("Enemy1", new Vector3(0, 0, 20)), Enemy("Enemy2", new Vector3(5, 0, 24)), Enemy("Enemy3", new Vector3(-5, 0, 24)),
        };
        // Each enemy gets its own new list of the other two, so Enemy1 gets [Enemy2, Enemy3]. The
        // reference comparison keeps an enemy out of its own list, and GetComponent finds the
        // EnemyNotification that Enemy added.
        foreach (var enemy in enemies)
            enemy.GetComponent<EnemyNotification>().enemyFriends = enemies.Where(friend => friend != enemy).ToList();
        var wall = Make("Wall");
        // The wall's layer is the one the enemies' obstacleMask picks out. It stands at x 30 with
        // a collider of radius 1.5.
        wall.layer = ObstacleLayer;
        wall.AddComponent<Collider>().radius = 1.5f;
        wall.transform.position = new Vector3(30, 0, 0);

        // The controls, the messages and the Play Games buttons.
        var controls0 = Make("Control0Canvas");
        // The joystick lives under Control0Canvas, and Gameover is given the same component below.
        var joystick = Make("Joystick", controls0).AddComponent<SimpleJoystick>();
        // The pause panel is made before its button so that the button's lambda can capture it. It
        // stays hidden until the button is tapped.
        var pausePanel = Make("PausePanel", null, false);
        AddButton("PauseButton", controls0, () => pausePanel.SetActive(true));
        var controls1 = Make("Control1Canvas");
        var services = Make("PlayGamesPanel", controls1);
        playGames.msgText = AddText("PlayGamesMsgText", services);
        AddButton("SignInButton", services, playGames.SignIn);
        AddButton("SignOutButton", services, playGames.SignOut);
        AddButton("ShowAchievementsButton", services, playGames.ShowAchievements);
        AddButton("ShowLeaderboardsButton", services, playGames.ShowLeaderboards);
        AddButton("KillAchievementButton", services, playGames.KillAcheiv);
        AddButton("HeadshotAchievementButton", services, playGames.HeadshotAcheiv);
        AddButton("GetScoresButton", services, playGames.GetScores);
        AddButton("GetLeaderboardIdButton", services, playGames.GetLeaderBoardID);

        // The panels are made at the root and inactive, and they are reached only through the
        // component fields they are handed.
        var gameoverPanel = Make("GameoverPanel", null, false);
        gameover.playerControlComponent = controls;
        gameover.joystickComponent = joystick;
        gameover.BGMusic = music;
        gameover.gameoverCauseText = AddText("GameoverCauseText", gameoverPanel);
        gameover.Control0Canvas = controls0;
        gameover.Control1Canvas = controls1;
        gameover.gameoverPanel = gameoverPanel;
        // This reward message sits under Control1Canvas, not the game over panel, and starts
        // hidden.
        gameover.rewardedMsgText = AddText("GameoverRewardMsg", controls1, false);
        gameover.rewardButton = AddButton("RewardButton", gameoverPanel, gameover.ShowRewardAd);
        gameover.respawnSprite = Named<Sprite>("RespawnSprite");
        gameover.arrowsSprite = Named<Sprite>("ArrowsSprite");
        gameover.timerSprite = Named<Sprite>("TimerSprite");

        var completePanel = Make("CompletePanel", null, false);
        var ratePanel = Make("RateItPanel", null, false);
        var loadingScreen = Make("LoadingScreen", null, false);
        // The accuracy a level asks for, in percent, for levels 0 to 20.
        completion.levelsAccuracy = Enumerable.Range(0, 21).Select(level => 50f + 2 * level).ToList();
        // The accuracy list above holds 50 + 2 × level, one entry per level: level 0 asks for 50,
        // level 5 for 60 and level 20 for 90. This chained assignment sets all three score parts
        // to 100.
        completion.enemiesKilledScore = completion.accuracyScore = completion.remainUnTouchedScore = 100;
        completion.scoreMultiplier = 2;
        completion.playerComponent = controls;
        completion.BGMusic = music;
        completion.Control0Canvas = controls0;
        completion.CompletePanel = completePanel;
        completion.RateItPanel = ratePanel;
        completion.LoadingScreen = loadingScreen;
        completion.totalScoreText = AddText("TotalScoreText", completePanel);
        completion.rewardedMsgText = AddText("CompleteRewardMsg", completePanel, false);
        // The three checked images start shown, while the three unchecked ones below start hidden.
        completion.enemiesCheckedImage = AddImage("EnemiesChecked", completePanel);
        completion.AccuracyCheckedImage = AddImage("AccuracyChecked", completePanel);
        completion.HealthCheckedImage = AddImage("HealthChecked", completePanel);
        completion.enemiesUnCheckedImage = AddImage("EnemiesUnChecked", completePanel, false);
        completion.AccuracyUnCheckedImage = AddImage("AccuracyUnChecked", completePanel, false);
        completion.HealthUnCheckedImage = AddImage("HealthUnChecked", completePanel, false);
        // Stars0 to Stars2 all start shown; only Stars2 gets an Animator.
        completion.Stars0 = AddImage("Stars0", completePanel);
        completion.Stars1 = AddImage("Stars1", completePanel);
        completion.Stars2 = AddImage("Stars2", completePanel);
        completion.Stars2.gameObject.AddComponent<Animator>();
        // For the multiplier button, LevelCompletion takes the button's GameObject rather than its
        // Button component.
        completion.rewardedButton = AddButton("MultiplierButton", completePanel, completion.WatchVideoX2).gameObject;
        AddButton("NextButton", completePanel, completion.LoadNextLevel);
        AddButton("RateButton", ratePanel, completion.RateIt);
        AddButton("RateLaterButton", ratePanel, completion.RateLater);
        completion.tipsManager = tips;
        completion.completeFX = Make("CompleteFX", null, false);
        // The tip text lives on the loading screen. ShowTip picks one of the three tips with
        // Random.Range(0, 3), which for ints gives 0, 1 or 2.
        tips.tipText = AddText("TipText", loadingScreen);
        tips.tips = new List<string> { "Aim for the head", "An enemy hit from afar comes for you", "Walls hide you from sight" };

        // The menu's coin and star texts sit on the pause panel, where UpdateMM fills them from
        // PlayerPrefs.
        menu.coinsText = AddText("MenuCoinsText", pausePanel);
        menu.starsText = AddText("MenuStarsText", pausePanel);
        AddButton("ShopButton", pausePanel, shop.ShopButton);

        var shopPanel = Make("ShopPanel", null, false);
        // The shop is given the GameManager it sits on and every panel it may show or hide.
        shop.GameManager = manager;
        shop.audioComponent = audio;
        shop.shopPanel = shopPanel;
        shop.gameoverPanel = gameoverPanel;
        shop.completePanel = completePanel;
        shop.pausePanel = pausePanel;
        shop.playerCurrencyText = AddText("PlayerCurrencyText", shopPanel);
        shop.playerStarsText = AddText("PlayerStarsText", shopPanel);
        shop.msgText = AddText("ShopMsgText", shopPanel);
        shop.weaponSelectPanel = Make("WeaponSelectPanel", shopPanel);
        shop.bowPanelButton = AddButton("BowsTabButton", shop.weaponSelectPanel, shop.BowsPanel);
        shop.arrowPanelButton = AddButton("ArrowsTabButton", shop.weaponSelectPanel, shop.ArrowsPanel);
        shop.selectedBowsButton = Named<Sprite>("BowsTabSelected");
        shop.unselectedBowsButton = Named<Sprite>("BowsTab");
        shop.selectedArrowsButton = Named<Sprite>("ArrowsTabSelected");
        shop.unselectedArrowsButton = Named<Sprite>("ArrowsTab");
        shop.bowsUpgradePanel = Make("BowsUpgradePanel", shopPanel, false);
        // Both upgrade panels start hidden and must exist before ShopItems fills each with nine
        // items. The five lists come back as buttons, locks, highlights, prices and stars, and the
        // tuple assignment hands them to the shop's fields in that order.
        shop.arrowsUpgradePanel = Make("ArrowsUpgradePanel", shopPanel, false);
        (shop.bowsButtons, shop.selectLockImages, shop.selectedImages, shop.bowPriceText, shop.bowStarsText) =
            ShopItems("Bow", shop.bowsUpgradePanel, shop.SelectBow);
        (shop.arrowButtons, shop.selectArrowLockImages, shop.selectedArrowImages, shop.arrowPriceText, shop.arrowStarsText) =
            ShopItems("Arrow", shop.arrowsUpgradePanel, shop.SelectArrow);
        shop.confirmationPanel = Make("ConfirmationPanel", shopPanel, false);
        AddButton("BuyButton", shop.confirmationPanel, shop.PurchaseSelection);
        AddButton("CancelButton", shop.confirmationPanel, shop.CancelPurchase);
        shop.EquipPanel = Make("EquipPanel", shopPanel, false);
        // AddButton always makes an active button, so the two accept buttons are switched off
        // right after. The shop keeps their GameObjects.
        shop.bowAcceptButton = AddButton("BowAcceptButton", shop.EquipPanel, shop.acceptCurrentBow).gameObject;
        shop.arrowAcceptButton = AddButton("ArrowAcceptButton", shop.EquipPanel, shop.acceptCurrentArrow).gameObject;
        shop.bowAcceptButton.SetActive(false);
        shop.arrowAcceptButton.SetActive(false);
        AddButton("UnEquipButton", shop.EquipPanel, shop.UnEquipWeapon);
        shop.notEnoughCoinsPanel = Make("NotEnoughCoinsPanel", shopPanel, false);
        // NotEnoughCoinsActive takes a bool and a button listener takes none, so the lambda fixes
        // the argument to false.
        AddButton("CloseCoinsButton", shop.notEnoughCoinsPanel, () => shop.NotEnoughCoinsActive(false));
        AddButton("BackButton", shopPanel, shop.BacktoPreviousPanel);
        AddButton("GrantStarsButton", shopPanel, shop.GrantStars);
        AddButton("GrantCoinsButton", shopPanel, shop.GrantCoins);
        AddButton("ResetUpgradesButton", shopPanel, shop.ResetUpgrdes);
        AddButton("ResetEveryUpgradeButton", shopPanel, shop.ResetEveryUpgrade);
        shop.mainArcher = Make("MainArcher");
        // The upgrade archer starts hidden while the main archer shows.
        shop.upgradeArcher = Make("UpgradeArcher", null, false);
        // The bow and arrow objects made under the player are handed to the shop last.
        shop.playerBows = bows;
        shop.playerArrows = arrows;

        // This runs one frame of 1/50 s = 0.02 s, the same step that Program's wait command uses
        // by default.
        Engine.Step(1f / 50);
    }

    /// <summary>
    /// Builds one enemy: a collider, controller and field of view on the enemy object, a hidden
    /// health canvas above it holding a slider, and a raycaster child. The controller and the sight
    /// are wired to each other.
    /// </summary>
    static GameObject Enemy(string name, Vector3 position)
    {
        var enemy = Make(name);
        enemy.tag = "Enemy";
        enemy.transform.position = position;
        // Facing the player's side of the level.
        enemy.transform.eulerAngles = new Vector3(0, 180, 0);
        enemy.AddComponent<Collider>();
        var controller = enemy.AddComponent<EnemyController>();
        var sight = enemy.AddComponent<FieldOfView>();
        // The health canvas starts hidden, 2.5 units above the enemy. AlertEnemy shows it and
        // DeActivateHealthCanvas hides it again.
        var canvas = Make(name + "HealthCanvas", enemy, false);
        canvas.transform.localPosition = new Vector3(0, 2.5f, 0);
        var slider = Make(name + "HealthSlider", canvas).AddComponent<Slider>();
        slider.transform.localScale = new Vector3(1.2f, 2.3f, 1);
        // HealthUI sits on the canvas, so it is hidden along with it, and it is given the slider
        // made under the canvas.
        canvas.AddComponent<HealthUI>().healthSlider = slider;
        controller.FOV_Component = sight;
        controller.healthCanvas = canvas;
        // EnemyNotification is added here, and Build's friend loop reads it back through
        // GetComponent.
        sight.notificationComponent = enemy.AddComponent<EnemyNotification>();
        sight.controllerComponent = controller;
        sight.alertRadius = 15;
        sight.viewAngle = 90;
        sight.detect = true;
        sight.meleeActivateDistance = 3;
        // The masks are layer bit sets: 1 << 8 is 256, matching PlayerBody's layer, and 1 << 9 is
        // 512, matching the wall's.
        sight.targetMask = 1 << PlayerLayer;
        sight.obstacleMask = 1 << ObstacleLayer;
        // The raycaster sits at the enemy's own position, because Make zeroes a child's local
        // position.
        sight.notifyRaycaster = Make(name + "Raycaster", enemy).transform;
        return enemy;
    }

    // The nine items of one shop tab, 0 the free default: each a button holding its lock (with the
    // stars it needs), its highlight and its price.
    static (List<GameObject>, List<GameObject>, List<GameObject>, List<Text>, List<Text>) ShopItems(string kind, GameObject panel, System.Action<int> select)
    {
        // The five lists are filled side by side, so index i in each one belongs to item i.
        var items = (new List<GameObject>(), new List<GameObject>(), new List<GameObject>(), new List<Text>(), new List<Text>());
        for (int i = 0; i < 9; i++)
        {
            // The copy gives each lambda its own index. Capturing i itself would leave every
            // button calling select(9), the loop's final value.
            int item = i;
            var button = AddButton(kind + i, panel, () => select(item)).gameObject;
            items.Item1.Add(button);
            // The lock starts hidden and holds the stars text, so that text shows and hides with
            // the lock. The highlight starts hidden too.
            var padlock = Make(kind + "Lock" + i, button, false);
            items.Item2.Add(padlock);
            items.Item3.Add(Make(kind + "Selected" + i, button, false));
            items.Item4.Add(AddText(kind + "Price" + i, button));
            items.Item5.Add(AddText(kind + "Stars" + i, padlock));
        }
        return items;
    }

    /// <summary>
    /// Parenting comes before SetActive, so an object made with active false under an active parent
    /// starts hidden. The zero local position puts a child at its parent's position.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        if (parent != null)
        {
            made.transform.parent = parent.transform;
            made.transform.localPosition = Vector3.zero;
        }
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Makes an asset object that carries only its name, enough for fields that need a clip or
    /// sprite reference.
    /// </summary>
    static T Named<T>(string name) where T : Object, new() => new T { name = name };

    static Text AddText(string name, GameObject parent, bool active = true) => Make(name, parent, active).AddComponent<Text>();

    static Image AddImage(string name, GameObject parent, bool active = true) => Make(name, parent, active).AddComponent<Image>();

    /// <summary>
    /// Each button carries an Image and always starts active. The listener is added once, so one
    /// tap calls onClick once.
    /// </summary>
    static Button AddButton(string name, GameObject parent, UnityAction onClick)
    {
        var button = Make(name, parent);
        button.AddComponent<Image>();
        var click = button.AddComponent<Button>();
        click.onClick.AddListener(onClick);
        return click;
    }
}
