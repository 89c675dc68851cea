/*
 * Builds each scene in code: Register maps scene names to builder methods for SceneManager, and
 * each builder creates GameObjects and adds the game's components. Add sets the serialized fields
 * of those components by reflection. Small helpers make positioned objects carrying one or two
 * components, and Common adds the loading panel, music, dialogue box and fade image to every
 * scene. Water1 lays out the first level: camera bounds, pause menu, two inactive prefabs, ground
 * and level limits, the player, door, steles, key, decor, turret and snake. The layer constants
 * serve both as GameObject.layer values and, through Mask, as physics masks.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Les scènes que Unity chargerait depuis ses fichiers, construites avec les vrais composants du jeu.
// Les champs sérialisés sont posés comme un fichier de scène les donnerait; les images sont vides.
public static class Scenes
{
    /// <summary>
    /// Each value is a layer index and a bit position, so Mask(Ground) is 1 &lt;&lt; 8 = 256 and
    /// Mask(PlayerLayer) is 512.
    /// </summary>
    public const int Ground = 8, PlayerLayer = 9, Ennemy = 10, LevelLimit = 11;

    public static void Register()
    {
        // The keys must match the names given to SceneManager.LoadScene, as in Program.Main and
        // the door's nextLevel.
        SceneManager.builders["MainMenu"] = MainMenu;
        SceneManager.builders["Options"] = Options;
        SceneManager.builders["Water1"] = Water1;
    }

    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var obj = new GameObject(name);
        // A null parent makes a root object; otherwise x and y are local to the parent and scaled
        // by it.
        obj.transform.parent = parent?.transform;
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    /// <summary>
    /// AddComponent has already sent Awake before these fields are set, so Awake sees default
    /// values. A field name absent from T makes GetField return null, and the SetValue call then
    /// throws.
    /// </summary>
    static T Add<T>(GameObject obj, params (string field, object value)[] fields) where T : Component, new()
    {
        T component = obj.AddComponent<T>();
        foreach (var (field, value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    static Image Img(string name, float x = 0, float y = 0, GameObject parent = null) => Obj(name, x, y, parent).AddComponent<Image>();

    /// <summary>
    /// The names get an index suffix, so Images("Selected", 4) gives Selected0 to Selected3, all at
    /// the local origin.
    /// </summary>
    static Image[] Images(string name, int count, GameObject parent = null)
    {
        var images = new Image[count];
        for (int i = 0; i < count; i++) images[i] = Img(name + i, 0, 0, parent);
        return images;
    }

    static AudioSource Sound(string name) => Obj(name).AddComponent<AudioSource>();

    /// <summary>
    /// The int result converts implicitly to LayerMask; Mask(LevelLimit) is 2048.
    /// </summary>
    static LayerMask Mask(int layer) => 1 << layer;

    /// <summary>
    /// The width and height are in local units, and the physics stub multiplies them by the
    /// object's lossy scale.
    /// </summary>
    static BoxCollider2D Box(GameObject obj, float width, float height, bool trigger = false)
    {
        var box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    // Un objet du niveau, visible (un sprite vide).
    static GameObject Sprite(string name, float x, float y, GameObject parent = null)
    {
        GameObject obj = Obj(name, x, y, parent);
        obj.AddComponent<SpriteRenderer>();
        return obj;
    }

    // Un sprite animé: les états que l'asset du contrôleur donnerait, et leurs messages.
    static GameObject Animated(string name, float x, float y, GameObject parent = null, params (string state, (float, string)[] events)[] states)
    {
        GameObject obj = Sprite(name, x, y, parent);
        Animator anim = obj.AddComponent<Animator>();
        foreach (var (state, events) in states) anim.AddState(state, events);
        return obj;
    }

    /// <summary>
    /// A solid has no Rigidbody2D and is not a trigger, so the physics stub treats it as a wall
    /// that bodies are pushed out of.
    /// </summary>
    static GameObject Solid(string name, float x, float y, float width, float height, string tag, int layer)
    {
        GameObject obj = Obj(name, x, y);
        obj.tag = tag;
        obj.layer = layer;
        Box(obj, width, height);
        return obj;
    }

    // Ce que chaque scène porte: le chargement, la musique, la boîte de texte et le fondu.
    static void Common()
    {
        GameObject loadingBg = Obj("LoadingPanel");
        loadingBg.AddComponent<Image>();
        Image progressBar = Img("ProgressBar", 0, 0, loadingBg);
        progressBar.fillAmount = 0;
        // The panel starts inactive, and its child progress bar starts empty at fill 0.
        loadingBg.SetActive(false);
        Add<Loading>(Obj("Loading"), ("loadingBg", loadingBg), ("progressBar", progressBar));

        GameObject music = Obj("Music");
        // The AudioSource is added on the same Music object that carries the Music component.
        Add<Music>(music, ("music", music.AddComponent<AudioSource>()));

        GameObject textBox = Obj("TextBox");
        // Every scene build reads dialogues.txt from Assets/Texts beside the executable; if the
        // file is missing, File.ReadAllText throws and the scene is not built.
        string dialogues = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Texts", "dialogues.txt"));
        Add<TextImporter>(Obj("TextImporter"), ("textBox", textBox), ("theText", textBox.AddComponent<Text>()),
            ("Fbutton", Img("Fbutton", 0, 0, textBox)), ("textFile", new TextAsset(dialogues)));

        Image fadeImage = Img("FadeImage");
        // The fade image starts as opaque black.
        fadeImage.color = Color.black;
        Add<FadeManager>(Obj("FadeManager"), ("fadeImage", fadeImage));
    }

    static void MainMenu()
    {
        Add<MainMenu>(Obj("MainMenu"),
            ("selectedImg", Images("Selected", 4)),
            ("runningHero", new[] { Animated("RunningHero0", -3, -2), Animated("RunningHero1", 3, -2) }),
            ("left2Side", new[] { Img("Left2Side0", -14, 2), Img("Left2Side1", -15, -2) }),
            ("leftMid", Img("LeftMid", -13, 0)),
            ("Right2Side", new[] { Img("Right2Side0", 14, 2), Img("Right2Side1", 15, -2) }),
            ("RightMid", Img("RightMid", 13, 0)),
            ("MenuSound", new[] { Sound("MenuMove"), Sound("MenuSelect") }));
        Common();
    }

    static void Options()
    {
        Add<Options>(Obj("Options"),
            ("selectedImg", Images("Selected", 4)),
            ("audioFill", new[] { Img("MusicFill"), Img("SoundFill") }),
            ("audioText", new[] { Obj("MusicText").AddComponent<Text>(), Obj("SoundText").AddComponent<Text>() }),
            ("OptionSound", new[] { Sound("OptionMove"), Sound("OptionSelect") }));
        Common();
    }

    // Le premier niveau: en haut la porte, les stèles, la clé et les décors; sous la falaise la tourelle et le serpent.
    static void Water1()
    {
        GameObject mainCamera = Obj("Main Camera");
        mainCamera.AddComponent<Camera>();
        // These are the camera bounds: x from -1 to 33 and y from -2.5 to 1.
        Add<Caméra>(mainCamera, ("xMin", -1f), ("xMax", 33f), ("yMin", -2.5f), ("yMax", 1f));

        GameObject pausePanel = Obj("PausePanel");
        pausePanel.AddComponent<AudioSource>();
        // The five pause images are children of the panel, so they are inactive in the hierarchy
        // while the panel is off.
        Image[] pauseImages = Images("PauseSelected", 5, pausePanel);
        pausePanel.SetActive(false);
        Add<PauseMenu>(Obj("PauseMenu"), ("PausePanel", pausePanel), ("selectedImg", pauseImages));

        Common();

        // Les prefabs, hors de la scène: un parent inactif que rien ne voit ni n'anime.
        GameObject prefabs = Obj("Prefabs");
        // Instantiate copies each object's own activeSelf and gives the root copy no parent, so a
        // copy of the totem or the bullet comes out active.
        prefabs.SetActive(false);
        // Entering the death state sends Death once 0.3 s of animation time has passed.
        GameObject totem = Animated("IceTotem", 0, 0, prefabs, ("death", new[] { (0.3f, "Death") }));
        totem.AddComponent<Rigidbody2D>();
        Box(totem, 0.3f, 0.5f);
        // The totem has two boxes: a solid 0.3 by 0.5 body, and a slightly larger 0.34 by 0.6
        // trigger around it.
        Box(totem, 0.34f, 0.6f, true);
        totem.AddComponent<AudioSource>();
        totem.AddComponent<spell1>();

        GameObject bulletPrefab = Animated("IceBullet", 0, 0, prefabs, ("impact", new[] { (0.3f, "Death") }));
        // With gravityScale 0, the bullet keeps the velocity it is given.
        bulletPrefab.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(bulletPrefab, 0.2f, 0.2f, true);
        // PointA and PointB lie at ±0.1 around the bullet and span the same 0.2 by 0.2 area as its
        // trigger box.
        Add<bullet>(bulletPrefab, ("damage", 10f), ("player", Mask(PlayerLayer)), ("LevelLimit", Mask(LevelLimit)),
            ("pointA", Obj("PointA", -0.1f, -0.1f, bulletPrefab).transform), ("pointB", Obj("PointB", 0.1f, 0.1f, bulletPrefab).transform));

        // GroundUp spans x from -5 to 22 with its top at y 0, and GroundDown spans x from 22 to 37
        // with its top at -4, so the cliff is 4 units high at x 22.
        Solid("GroundUp", 8.5f, -2.5f, 27, 5, "ground", Ground);
        Solid("GroundDown", 29.5f, -4.5f, 15, 1, "ground", Ground);
        // Each limit is half a unit wide: x from -5 to -4.5 on the left and from 36.5 to 37 on the
        // right.
        Solid("LimitLeft", -4.75f, 0, 0.5f, 10, "Untagged", LevelLimit);
        Solid("LimitRight", 36.75f, -2, 0.5f, 10, "Untagged", LevelLimit);
        // The edge is a 0.2 by 0.6 box at layer 0 standing on GroundDown, from y -4 to -3.4.
        Solid("Edge", 28, -3.7f, 0.2f, 0.6f, "edge", 0);

        // The player's centre at y 0.25 with a box 0.5 high puts its feet at y 0, on top of
        // GroundUp; the ground points at local y -0.25 sit on that same line.
        GameObject player = Animated("Player", 0, 0.25f, null, ("damaged", new[] { (0.4f, "EndDamaged") }),
            ("spell1", new[] { (0.5f, "WaterSpellInstance") }), ("punch", new[] { (0.2f, "BasicAttack") }), ("charge", null), ("crounch", null));
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody2D>();
        Box(player, 0.32f, 0.5f);
        // The spell1 field holds the inactive totem prefab.
        Add<PlayerControls>(player, ("moveSpeed", 3f), ("levelLimit", Mask(LevelLimit)), ("ennemy", Mask(Ennemy)),
            ("groundPoint", new[] { Obj("GroundPointL", -0.12f, -0.25f, player).transform, Obj("GroundPointR", 0.12f, -0.25f, player).transform }),
            ("whatIsGround", Mask(Ground)), ("groundRadius", 0.05f),
            ("StandPunchPoint", Obj("StandPunchPoint", 0.25f, -0.1f, player).transform), ("spell1point", Obj("Spell1Point", 0.5f, 0.25f, player).transform),
            ("pvImage", Img("PvBar")), ("manaImage", Img("ManaBar")), ("spell1", totem));

        GameObject door = Animated("Door", -3, 0.5f, null, ("open", new[] { (0.5f, "NextLevel") }));
        // In UnscaledTime mode the door's animation advances by Time.unscaledDeltaTime, so
        // NextLevel is sent after 0.5 s of unscaled time in the open state.
        door.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
        Box(door, 0.8f, 1, true);
        // MainMenu is one of the names registered in Register.
        Add<door>(door, ("nextLevel", "MainMenu"));
        Animated("LevelEnd", -3, 1.5f).AddComponent<LevelFinished>();

        // Six stèles, deux par image du bandeau; la première apprend le sort d'eau.
        var steles = new GameObject[6];
        float[] steleX = { 2, 4.5f, 12, 14.5f, 17, 19.5f };
        // The array has seven entries because stele i reads lines firstLine[i] to firstLine[i +
        // 1]; for example, stele 5 gets 25 to 26.
        int[] firstLine = { 10, 13, 16, 19, 22, 25, 26 };
        for (int i = 0; i < 6; i++)
        {
            steles[i] = Sprite("Stele" + i, steleX[i], 0.5f);
            steles[i].tag = "stele";
            Box(steles[i], 0.6f, 1, true);
            // Only stele 0 deals the skill, and only stele 5 has showF false.
            Add<TextStarter>(steles[i], ("line", firstLine[i]), ("endline", firstLine[i + 1]), ("skillDealer", i == 0), ("showF", i != 5));
        }
        // Image i manages steles 2i and 2i + 1; for example, SteleImage1 gets Stele2 at x 12 and
        // Stele3 at x 14.5.
        for (int i = 0; i < 3; i++)
            Add<Stele>(Img("SteleImage" + i, -8 + i, 4).gameObject, ("steleImageFond", Img("SteleFond" + i, -8 + i, 4)),
                ("steleGere1", steles[2 * i]), ("steleGere2", steles[2 * i + 1]));

        GameObject keyObj = Sprite("Key", 9, 0.3f);
        // The key's colour differs from white, so Show prints it through Tint.
        keyObj.GetComponent<SpriteRenderer>().color = new Color(1, 0.8f, 0.2f);
        keyObj.AddComponent<AudioSource>();
        Box(keyObj, 0.4f, 0.4f, true);
        keyObj.AddComponent<key>();

        GameObject secret = Sprite("Secret", 6, 0.5f);
        // With its sprite disabled and no other visible part, Secret gets no line in Show until
        // the sprite is enabled.
        secret.GetComponent<SpriteRenderer>().enabled = false;
        Box(secret, 1, 1, true);
        secret.AddComponent<showme>();
        GameObject coral = Sprite("Coral", 7.5f, 0.5f);
        coral.GetComponent<SpriteRenderer>().color = new Color(1, 0.6f, 0.3f);
        Box(coral, 1, 1, true);
        coral.AddComponent<makeMeRed>();
        GameObject seaweed = Animated("Seaweed", 10.5f, 0.5f);
        Box(seaweed, 1, 1, true);
        seaweed.AddComponent<animSpeed>();
        Animated("Fish", 11, 2).AddComponent<animSpeedAuto>();

        // The fire state sends Fire at 0.1 s and Wait at 0.3 s.
        GameObject turret = Animated("IceBall", 24, -3.7f, null, ("fire", new[] { (0.1f, "Fire"), (0.3f, "Wait") }));
        Add<IceBall>(turret, ("bulletTransform", Obj("BulletPoint", 0.3f, 0, turret).transform), ("Bullet", bulletPrefab));

        // The snake's centre at y -3.85 with a box 0.3 high puts its bottom at -4, on top of
        // GroundDown.
        GameObject snakeObj = Animated("Snake", 31, -3.85f, null, ("attack", new[] { (0.3f, "ApplyDamage"), (0.5f, "ResetAttack") }));
        snakeObj.tag = "ennemy";
        snakeObj.layer = Ennemy;
        snakeObj.AddComponent<Rigidbody2D>();
        Box(snakeObj, 0.5f, 0.3f);
        Add<snake>(snakeObj, ("checkForWall", Obj("CheckForWall", 0.3f, 0, snakeObj).transform),
            ("groundPoint", new[] { Obj("GroundPointL", -0.2f, -0.15f, snakeObj).transform, Obj("GroundPointR", 0.2f, -0.15f, snakeObj).transform }),
            ("whatIsGround", Mask(Ground)), ("groundRadius", 0.05f), ("levelLimit", Mask(LevelLimit)));
        // The sight box, 4 by 1, is centred one unit ahead of the snake.
        GameObject sight = Obj("Sigh", 1, 0.2f, snakeObj);
        Box(sight, 4, 1, true);
        Add<Sigh>(sight, ("myEnnemie", snakeObj));
        GameObject range = Obj("AttackRange", 0.35f, 0.1f, snakeObj);
        Box(range, 0.3f, 0.5f, true);
        Add<AttackRange>(range, ("myEnnemie", snakeObj));
    }
}
