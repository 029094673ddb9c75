// The console start: builds in code what the game's Unity scene holds, then drives it with one command a line (see README).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// BuildScene must run before Command or Print, because both read GameManager.gameManagerInsta,
/// which GameManager.Awake sets only when root is activated.
/// </summary>
public static class Program
{
    static GameObject root;
    static Entry entry;

    public static void Main(string[] args)
    {
        // Any argument equal to edit turns on edit mode. The loop then runs one command per input
        // line and stops at the end of input or at a line reading quit.
        BuildScene(args.Contains("edit"));
        string line;
        while ((line = Console.ReadLine()) != null && line != "quit")
        {
            Command(line);
        }
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject gameObject = new GameObject(name);
        // A null parent leaves the object at the top level, outside root.
        gameObject.transform.parent = parent;
        return gameObject;
    }

    static T Add<T>(Transform parent, string name) where T : Component, new()
    {
        return Child(parent, name).AddComponent<T>();
    }

    static void Label(Transform parent, enStringEnum stringEnum)
    {
        Add<Text>(parent, stringEnum.ToString()).gameObject.AddComponent<LocalizationText>().stringEnum = stringEnum;
    }

    /// <summary>
    /// 搭建场景，如 Unity 场景及其 Inspector 所做
    /// </summary>
    public static void BuildScene(bool isEditMode)
    {
        root = new GameObject("GameManager");
        // Root stays inactive while the scene is built, because adding a script to an active
        // object runs its Awake at once. GameManager, GamePanel and the others need all their
        // fields set first; for example, GamePanel.Awake instantiates from preKuaiItem.
        root.SetActive(false);
        GameManager gameManager = root.AddComponent<GameManager>();
        gameManager.isEditMode = isEditMode;
        gameManager.sceneCamera = Add<Camera>(root.transform, "Camera");

        SoundManager soundManager = gameManager.soundManager = Add<SoundManager>(root.transform, "SoundManager");
        soundManager.audioSource = soundManager.gameObject.AddComponent<AudioSource>();
        soundManager.successAudio = new AudioClip { name = "successAudio" };
        soundManager.buttonAudio = new AudioClip { name = "buttonAudio" };

        StartPanel startPanel = gameManager.startPanel = Add<StartPanel>(root.transform, "StartPanel");
        Label(startPanel.transform, enStringEnum.BlackAndWhite);
        startPanel.grid = Add<GridLayoutGroup>(startPanel.transform, "Grid");
        startPanel.grid.constraintCount = 4;
        startPanel.grid.cellSize = new Vector2(200, 200);
        startPanel.passLevlText = Add<Text>(startPanel.transform, "PassLevel");
        Label(startPanel.transform, enStringEnum.ResetJinDu);
        // The prefab objects have no parent, so they stay outside root and PrintTexts never
        // reaches them.
        PreLevelItem preLevelItem = Add<PreLevelItem>(null, "PreLevelItem");
        preLevelItem.levelBkImage = preLevelItem.gameObject.AddComponent<Image>();
        preLevelItem.levelText = Add<Text>(preLevelItem.transform, "Level");
        startPanel.preLevelItem = preLevelItem.gameObject;

        GamePanel gamePanel = gameManager.gamePanel = Add<GamePanel>(root.transform, "GamePanel");
        Transform panel = gamePanel.transform;
        PreKuaiItem preKuaiItem = Add<PreKuaiItem>(null, "PreKuaiItem");
        preKuaiItem.kuaiImage = preKuaiItem.gameObject.AddComponent<Image>();
        gamePanel.preKuaiItem = preKuaiItem.gameObject;
        PreCubeItem preCubeItem = Add<PreCubeItem>(null, "PreCubeItem");
        preCubeItem.cubeRenderer = preCubeItem.gameObject.AddComponent<MeshRenderer>();
        // The white material is both the starting material and whiteMaterial. Instantiate copies
        // no Material objects, so every cube copy shares these two, and Marks can test blackness
        // by reference.
        preCubeItem.whiteMaterial = preCubeItem.cubeRenderer.material = new Material { name = "white" };
        preCubeItem.blackMaterial = new Material { name = "black" };
        gamePanel.preCubeItem = preCubeItem.gameObject;
        PreCengBoxCollider preCengBoxCollider = Add<PreCengBoxCollider>(null, "PreCengBoxCollider");
        preCengBoxCollider.boxCollider = preCengBoxCollider.gameObject.AddComponent<BoxCollider>();
        gamePanel.preCengBoxCollider = preCengBoxCollider.gameObject;
        gamePanel.levelText = Add<Text>(panel, "LevelTitle");
        gamePanel.kuaiParent = Child(panel, "Kuai").transform;
        gamePanel.cubeParent = Child(panel, "Cube").transform;
        Label(panel, enStringEnum.MuBiaoTuXing);
        gamePanel.targetCubeParent = Child(panel, "TargetCube").transform;
        gamePanel.zhiDaoShouZhi = Add<Image>(panel, "ZhiDaoShouZhi");
        Label(gamePanel.zhiDaoShouZhi.transform, enStringEnum.ClickHere);
        gamePanel.closeSoundFlg = Child(panel, "CloseSoundFlg");
        gamePanel.passPanel = Child(panel, "PassPanel");
        Transform passPanel = gamePanel.passPanel.transform;
        Label(passPanel, enStringEnum.PassPassPass);
        gamePanel.spendTimeText = Add<Text>(passPanel, "SpendTime");
        Label(passPanel, enStringEnum.NextLevel);
        Label(passPanel, enStringEnum.TryAgain);
        Label(passPanel, enStringEnum.Back);
        Label(panel, enStringEnum.Back);
        // The panel is left inactive so that GamePanel.Awake, which creates the tiles and cubes,
        // waits until the panel is first shown.
        gamePanel.gameObject.SetActive(false);

        TuiJianGame tuiJianGame = gameManager.tuiJianGame = Add<TuiJianGame>(root.transform, "TuiJianGame");
        tuiJianGame.gameIcon = Add<Image>(tuiJianGame.transform, "GameIcon");
        tuiJianGame.gameName = Add<Text>(Child(tuiJianGame.transform, "GameNameBk").transform, "GameName");
        gameManager.promptText = Add<Text>(root.transform, "PromptText");
        gameManager.promptText.gameObject.SetActive(false);
        entry = Add<Entry>(root.transform, "Entry");

        // Activation runs Awake and OnEnable down the active tree. RunFrame then runs the queued
        // Start methods, such as GameManager.Start applying the saved sound setting, before the
        // first screen is printed.
        root.SetActive(true);
        MonoBehaviour.RunFrame();
        Print();
    }

    /// <summary>
    /// 调用点击所调用的方法，走一帧，打印画面
    /// </summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ');
        // The second word, if present, must be an integer; otherwise int.Parse throws and,
        // uncaught, ends the program. A lone word gives 0.
        int number = words.Length > 1 ? int.Parse(words[1]) : 0;
        GameManager gameManager = GameManager.gameManagerInsta;
        GamePanel gamePanel = gameManager.gamePanel;
        switch (words[0])
        {
            // Levels are numbered from 1 here: level 1 clicks the grid's child 0.
            case "level": gameManager.startPanel.grid.transform.GetChild(number - 1).GetComponent<PreLevelItem>().OnLevelClick(); break;
            // Tile numbers run 0-24, as row*5+column of the layer in view.
            case "kuai": gamePanel.kuaiItemList[number].OnKuaiClick(); break;
            // cubeParent holds the 125 cubes first and the five layer colliders after them, in the
            // order GamePanel.Awake creates them; so ceng 2 sends OnMouseDown to child 127.
            case "ceng": gamePanel.cubeParent.GetChild(GamePanel.cengCount * 25 + number).gameObject.SendMessage("OnMouseDown"); break;
            case "undo": gamePanel.OnCheXiaoClick(); break;
            case "answer": gamePanel.OnZhiDaoClick(); break;
            case "sound": gamePanel.OnSoundClick(); break;
            case "back": gamePanel.OnBackClick(); break;
            case "next": gamePanel.OnNextLevelClick(); break;
            case "again": gamePanel.OnTryAgainClick(); break;
            case "reset": gameManager.startPanel.OnResetJinDuClick(); break;
            case "tuijian": gameManager.tuiJianGame.OnTuiJianClick(); break;
            case "close": gameManager.tuiJianGame.OnCloseTuiJianClick(); break;
            case "gui":
                // The command is gui x y. It sets the point that GUI.Button tests, then runs
                // Entry's OnGUI, so any button whose rect holds that point reports a click; the
                // third word is required.
                GUI.clickPosition = new Vector2(number, int.Parse(words[2]));
                entry.gameObject.SendMessage("OnGUI");
                break;
        }
        // This runs for every line, including one whose first word matches no case, so the screen
        // is reprinted either way.
        MonoBehaviour.RunFrame();
        Print();
    }

    static void Print()
    {
        GameManager gameManager = GameManager.gameManagerInsta;
        PrintTexts(root.transform);
        if (gameManager.startPanel.gameObject.activeSelf)
        {
            // Each level item gets one mark from its image colour: green above red gives o, red
            // above green gives x, anything else a dot. For example, white (1,1,1) prints a dot
            // and Color.red prints x.
            Transform grid = gameManager.startPanel.grid.transform;
            // o 已过关, . 未过关, x 无数据
            Console.WriteLine(string.Concat(Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponent<Image>().color).Select(color => color.g > color.r ? 'o' : color.r > color.g ? 'x' : '.')));
        }

        GamePanel gamePanel = gameManager.gamePanel;
        if (gamePanel.gameObject.activeSelf)
        {
            Console.WriteLine("kuai (ceng " + gamePanel.currentCeng + "), cube, target figure by ceng 0-4:");
            // Each printed line joins the tile row of the layer in view, then the player's cubes
            // for layers 0-4, then the target's. Row hang of layer ceng starts at child
            // ceng*25+hang*5, so row 1 of layer 2 starts at 55.
            for (int hang = 0; hang < 5; hang++)
            {
                string line = Marks(gamePanel.kuaiParent, hang * 5);
                foreach (Transform parent in new[] { gamePanel.cubeParent, gamePanel.targetCubeParent })
                {
                    line += "  " + string.Join(" ", Enumerable.Range(0, GamePanel.cengCount).Select(ceng => Marks(parent, ceng * 25 + hang * 5)));
                }
                Console.WriteLine(line);
            }
            if (gamePanel.zhiDaoShouZhi.gameObject.activeSelf)
            {
                // The hand is matched to the tile with the same world position; -1 means it sits
                // on no tile.
                Console.WriteLine("hand: kuai " + gamePanel.kuaiItemList.FindIndex(kuaiItem => kuaiItem.transform.position.Equals(gamePanel.zhiDaoShouZhi.transform.position)));
            }
            if (gamePanel.closeSoundFlg.activeSelf)
            {
                Console.WriteLine("sound off");
            }
        }

        Image gameIcon = gameManager.tuiJianGame.gameIcon;
        if (gameIcon.gameObject.activeInHierarchy)
        {
            Console.WriteLine(gameIcon.sprite == null ? "icon none" : "icon " + gameIcon.sprite.texture.width + "x" + gameIcon.sprite.texture.height);
        }
        Console.WriteLine();
    }

    static void PrintTexts(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject child = parent.GetChild(i).gameObject;
            // Skipping the grid keeps the level items' texts out of this list, since Print shows
            // the grid as marks. An inactive object is skipped with its whole subtree, so the pass
            // panel's texts appear only while that panel is shown.
            if (child.activeSelf && child.GetComponent<GridLayoutGroup>() == null)
            {
                Text text = child.GetComponent<Text>();
                if (text?.text != null)
                {
                    Console.WriteLine(text.text);
                }
                PrintTexts(child.transform);
            }
        }
    }

    /// <summary>
    /// 一行5个方块：# 黑，. 白
    /// </summary>
    static string Marks(Transform parent, int start)
    {
        // A cube counts as black when its renderer holds the very blackMaterial object. A tile,
        // which has no PreCubeItem, counts as black when its image's red channel is 0.
        return string.Concat(Enumerable.Range(start, 5).Select(i => parent.GetChild(i)).Select(item => item.GetComponent<PreCubeItem>() is PreCubeItem cubeItem ? cubeItem.cubeRenderer.material == cubeItem.blackMaterial : item.GetComponent<Image>().color.r == 0).Select(isBlack => isBlack ? '#' : '.'));
    }
}
