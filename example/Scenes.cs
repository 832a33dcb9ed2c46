// The example host's scenes and prefabs, built in code in place of the engine's scene files, with
// blank placeholder sprites and clips and the public fields wired as the scripts' Inspector fields.
// The character flies on the line y = 0; obstacles come along it from the right.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The same names serve as resource keys for the character prefabs, as sprite names and as the
    /// prefix of each flap clip ("parrotFlap"). Both MMenuManager and GameManager receive this
    /// array.
    /// </summary>
    static readonly string[] characters = { "parrot", "bat", "bee", "unicorn" };

    public static void Register()
    {
        // Each character is built once as a prefab kept out of the scene and stored under its
        // name. Lookups in Engine.resources must use exactly these keys.
        foreach (string character in characters) Engine.resources[character] = Character(character);
        Engine.resources["totem_destroy_particle"] = Burst("totem_destroy_particle");
        Engine.resources["revive_particle"] = Burst("revive_particle");
        // Trophies are plain sprites stored as resources, not GameObjects.
        foreach (string trophy in new[] { "bronze_totem", "silver_totem", "gold_totem", "platinum_totem", "carbone_totem" })
            Engine.resources[trophy] = Picture(trophy);
        // The builders run only when Engine.Load loads a scene of that name. The level index sent
        // with OnLevelWasLoaded is the scene's position in scenes.Keys, so reordering these lines
        // can change it. Running Register again only overwrites entries.
        Engine.scenes["splash"] = Splash;
        Engine.scenes["mainmenu"] = MainMenu;
        Engine.scenes["level"] = Level;
    }

    static void Splash()
    {
        // The splash manager is told to load "mainmenu" next.
        Obj("SplashManager").AddComponent<SplashManager>().sceneToLoad = "mainmenu";
        GameObject sound = Obj("SFX");
        sound.AddComponent<AudioSource>();
        SFX sfx = sound.AddComponent<SFX>();
        sfx.parrotHitFX = Clip("parrotHit");
        sfx.pointsUpFX = Clip("pointsUp");
        sfx.parrotBoostFX = Clip("parrotBoost");
        sfx.parrotChargingFX = Clip("parrotCharging");
        sfx.reviveSoundFX = Clip("reviveSound");
        sfx.coinSound = Clip("coin");
        Obj("SocialManager").AddComponent<SocialManager>();
        Obj("MessengerHelper").AddComponent<MessengerHelper>();
    }

    static void MainMenu()
    {
        MMenuManager menu = Obj("MMenuManager").AddComponent<MMenuManager>();
        menu.playableCharacters = characters;
        menu.characterImage = Panel("character_image").GetComponent<Image>();
        menu.characterName = Label("character_name");
        // The main menu's shop and spin panels start at anchored x -1500.
        menu.shopPanel = Panel("shop_panel", -1500f);
        menu.shopPanel.AddComponent<NorsatroShop>();
        menu.spinPanel = Panel("spin_panel", -1500f);
        // The backdrop is fully transparent and takes no raycasts, so Engine.Tap ignores taps on
        // it until its Image changes.
        menu.blackBack = Backdrop();
        AddMusic();
        Tokens();
        SpinWheelManager wheel = Obj("SpinWheelManager").AddComponent<SpinWheelManager>();
        wheel.spinButton = Panel("spin_button");
        // "tap spin_button" reaches SpinDecideValue through this listener, but only while the
        // Button is interactable.
        wheel.spinButton.AddComponent<Button>().onClick.AddListener(wheel.SpinDecideValue);
        wheel.spinButtonText = Label("spin_button_text");
        wheel.spinWheel = Obj("spin_wheel");
        wheel.freeSpins = 1;
        wheel.wheelValues = new SpinWheelManager.WheelValue[7];
        // There are seven slices at multiples of 360/7 ≈ 51.43 degrees. The reward type values
        // cycle 0, 1, 2, 3, 0, 1, 2, so for example slice 5 sits at about 257.14 degrees with type
        // 1.
        for (int i = 0; i < 7; i++)
            wheel.wheelValues[i] = new SpinWheelManager.WheelValue { targetWheelAngle = i * 360f / 7, wheelRewardType = (SpinWheelManager.WheelValue.WheelRewardType)(i % 4) };
        Obj("RewardedAdManager").AddComponent<RewardedAdManager>();
    }

    static void Level()
    {
        GameManager game = Obj("GameManager").AddComponent<GameManager>();
        game.playableCharacters = characters;
        // The tutorial panel starts at anchored position (-1400, 13).
        game.tutorialDialog = Panel("tutorial", -1400f, 13f);
        game.chargeSliderPercent = Obj("charge_slider");
        game.chargeSliderPercent.AddComponent<Slider>();
        game.chargeSliderWhite = Panel("charge_slider_white");
        AddMusic();
        TokenManager tokens = Tokens();
        // The points label starts at "0".
        Label("points_text", "0");
        // Both touch areas get empty EventTriggers. Engine.Tap runs only the PointerClick entries
        // that scripts add to them.
        Panel("LeftTouch").AddComponent<EventTrigger>();
        Panel("RightTouch").AddComponent<EventTrigger>();
        Obj("Level Camera");
        // The overlay is red with alpha 0, so it starts invisible.
        Obj("red_overlay").AddComponent<SpriteRenderer>().color = new Color(1f, 0f, 0f, 0f);

        // The revive dialog starts at anchored y 1300. It serves as its own dialogScore.
        DialogManager dialog = Panel("dialog_revive", 0f, 1300f).AddComponent<DialogManager>();
        dialog.dialogScore = dialog.gameObject;
        dialog.scoreText = Label("score_text").gameObject;
        dialog.bestScoreText = Label("best_score_text").gameObject;
        dialog.retryPrice = Label("retry_price").gameObject;
        dialog.trophy = Panel("trophy");
        // The trophy starts inactive, so "show trophy" is needed to find it, since tap and call
        // look only at active objects.
        dialog.trophy.SetActive(false);
        dialog.trophyParticle = Particles("trophy_particle");
        dialog.reviveButton = Panel("revive_button");
        dialog.blackBack = Backdrop();
        // This shop_panel belongs to the level scene. The main menu's panel is destroyed when the
        // scene changes unless it is kept.
        dialog.shopPanel = Panel("shop_panel", -1500f);
        dialog.tokenManager = tokens;
        Panel("pause_panel", 0f, 1000f).AddComponent<DialogManagerPause>();

        // The Kreator sits at x 2.5, to the right on the flight line.
        Kreator kreator = Obj("Kreator", 2.5f).AddComponent<Kreator>();
        game.kreator = kreator.gameObject;
        GameObject ring = Obstacle("ring");
        ring.AddComponent<RingTotem>();
        GameObject saw = Obstacle("saw", "saw", "saw");
        // The saw's chain hangs as a child 4 units above it, with a sprite 3 tall that TileSprite
        // works on.
        GameObject chain = Obj("saw_chain", 0f, 4f, saw);
        chain.AddComponent<SpriteRenderer>().sprite = Picture("saw_chain", 3f);
        chain.AddComponent<TileSprite>();
        // Kreator.totems holds eight prefabs in this order: index 1 is the coin and index 7 the
        // meteors. Ring and saw are built first because they get extra parts.
        kreator.totems = new[] { Obstacle("totem", "totem_down", "totem_down"), Coin(),
            Obstacle("stones", "stone_collider1", "stone_collider2", "stone_collider3", "stone_collider4"),
            ring, Obstacle("arrow", "arrow", "arrow"), saw, Obstacle("thunder", "thunder01", "thunder02"), Meteors() };
    }

    static GameObject Character(string name)
    {
        GameObject character = Obj(name);
        // The Rigidbody makes the character's pairs with obstacles count, because Engine.Physics
        // reports an overlap only when one side has a Rigidbody, and the obstacles have none. Drag
        // 3 scales velocity each frame by 1 - 3/60 = 0.95 at time scale 1.
        character.tag = "Player";
        character.AddComponent<SpriteRenderer>().sprite = Picture(name);
        character.AddComponent<Rigidbody>().drag = 3f;
        character.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 1f);
        BirdManager bird = character.AddComponent<BirdManager>();
        // The feather burst is its own prefab, while the boost particles are a child that stays
        // quiet until Play is called.
        bird.featherDie = Burst("feathers");
        bird.boostParticle = Particles("boost", character);
        bird.parrotSFX = Clip(name + "Flap");
        // Taking the character out of the scene keeps it as an asset. Only copies of it enter a
        // scene.
        return Engine.Prefab(character);
    }

    // The character scores on the root's thin box and dies on the halves, which TotemBehaviour opens
    // from y = 0 and closes again.
    static GameObject Obstacle(string name, params string[] killers)
    {
        GameObject root = Obj(name);
        root.tag = "Totem";
        root.AddComponent<SpriteRenderer>().sprite = Picture(name);
        // The scoring box is 0.05 wide and 0.2 tall.
        root.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.2f, 1f);
        root.AddComponent<TotemManager>().hitRandomTime = 0.5f;
        for (int i = 0; i < killers.Length; i++)
        {
            // i / 2 is integer division, so killers come in pairs sharing an x. "stones" puts
            // killers 0 and 1 at x 0 and killers 2 and 3 at x 0.3.
            GameObject half = Obj(killers[i], i / 2 * 0.3f, 0f, root);
            half.AddComponent<SpriteRenderer>().sprite = Picture(killers[i]);
            BoxCollider box = half.AddComponent<BoxCollider>();
            // Even killers get a box spanning y -1 to 0 relative to themselves, and odd killers
            // one spanning 0 to 1.
            box.center = new Vector3(0f, i % 2 == 0 ? -0.5f : 0.5f, 0f);
            box.size = new Vector3(0.1f, 1f, 1f);
            TotemBehaviour behaviour = half.AddComponent<TotemBehaviour>();
            // Exactly one of isDown and isUp is set: isDown for even indexes, isUp for odd ones.
            behaviour.isDown = i % 2 == 0;
            behaviour.isUp = !behaviour.isDown;
        }
        return Engine.Prefab(root);
    }

    static GameObject Coin()
    {
        GameObject coin = Obj("coin");
        coin.tag = "Totem";
        coin.AddComponent<SpriteRenderer>().sprite = Picture("coin");
        coin.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 1f);
        coin.AddComponent<TotemManager>();
        Token token = coin.AddComponent<Token>();
        token.value = 10;
        // The fly effect is a separate prefab, not a child of the coin. Copies of the coin
        // therefore do not carry it, and each Token points to the same prefab.
        GameObject fly = Obj("coin_fly");
        fly.AddComponent<SpriteRenderer>().sprite = Picture("coin");
        fly.AddComponent<CoinFly>();
        token.collectEffect = Engine.Prefab(fly);
        return Engine.Prefab(coin);
    }

    // Meteors fall on the right part of the line, x 0.3 to 1.8.
    static GameObject Meteors()
    {
        GameObject meteors = Obj("meteors");
        GameObject particle = Obj("meteor_particle", 1.05f, 0f, meteors);
        particle.AddComponent<ParticleSystem>();
        // The collider is 3 tall, spanning y -1.5 to 1.5. Because a ParticleSystem sits beside it,
        // Engine sends the character OnParticleCollision instead of OnTriggerEnter. Here
        // playOnAwake keeps its default, so each copy plays when woken.
        particle.AddComponent<BoxCollider>().size = new Vector3(1.5f, 3f, 1f);
        return Engine.Prefab(meteors);
    }

    static void AddMusic()
    {
        GameObject go = Obj("Music");
        go.AddComponent<AudioSource>();
        Music music = go.AddComponent<Music>();
        music.fflChiptune = Clip("fflChiptune");
        // AddMusic runs in both the main menu and the level, so each of those scenes gets its own
        // Music object.
        music.meteorMusic = Clip("meteorMusic");
    }

    static TokenManager Tokens()
    {
        // The coin label is created before the manager. The manager is returned so that Level can
        // hand it to the revive dialog.
        Label("number_coins");
        return Obj("TokenManager").AddComponent<TokenManager>();
    }

    static GameObject Obj(string name, float x = 0f, float y = 0f, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so x and y are offsets from the parent when one
        // is given.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static GameObject Panel(string name, float x = 0f, float y = 0f)
    {
        GameObject panel = Obj(name);
        // The anchored position is what the panel offsets set, not the Transform position.
        panel.AddComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        panel.AddComponent<Image>();
        return panel;
    }

    static GameObject Backdrop()
    {
        Image back = Panel("black_back").GetComponent<Image>();
        back.color = new Color(0f, 0f, 0f, 0f);
        // With raycastTarget false, Engine.Tap logs the tap and ignores it.
        back.raycastTarget = false;
        return back.gameObject;
    }

    static Text Label(string name, string text = "")
    {
        // A label is a Text on a plain object, with no RectTransform.
        Text label = Obj(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Burst(string name)
    {
        GameObject burst = Obj(name);
        // playOnAwake keeps its default here, so every copy prints its particles as soon as it is
        // woken.
        burst.AddComponent<ParticleSystem>();
        return Engine.Prefab(burst);
    }

    static ParticleSystem Particles(string name, GameObject parent = null)
    {
        ParticleSystem particles = Obj(name, 0f, 0f, parent).AddComponent<ParticleSystem>();
        // This differs from Burst: these particles stay silent until a script calls Play.
        particles.playOnAwake = false;
        return particles;
    }

    static Sprite Picture(string name, float height = 1f)
    {
        // The width is always 1. SpriteRenderer.bounds scales this size by the object's
        // localScale.
        return new Sprite { name = name, size = new Vector2(1f, height) };
    }

    static AudioClip Clip(string name)
    {
        // A clip is only a name, which AudioSource prints when it plays.
        return new AudioClip { name = name };
    }
}
