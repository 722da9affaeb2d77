/*
 * Builds the scene at startup and then spawns monsters on a shrinking timer. Start first creates
 * empty parent objects for grouping. It then adds the character, three color circles and a weapon,
 * and since the circles and weapon read the character, the character has to exist first; after
 * that it lays out the tile grid and starts looping music. Each component is added by name and set
 * up by calling its init method dynamically. Update advances the shared clock that spawnMonster
 * checks every frame, and OnGUI shows the character's health and kill count.
 */
using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour {


    /// <summary>
    /// Empty objects used as transform parents to group spawned objects; Start must create them
    /// before any add method runs.
    /// </summary>
    public GameObject characterFolder;
    public GameObject monsterFolder;
    public GameObject tileFolder;
    public Character character;
    /// <summary>
    /// Spawned monster components in creation order; the list length numbers each new monster's
    /// name.
    /// </summary>
    public UnityScript.Lang.Array monsters;
    public UnityScript.Lang.Array tiles;
    public GameObject colorFolder;
    public GameObject camera;
    /// <summary>
    /// Seconds since Start, read by spawnMonster to decide when to spawn.
    /// </summary>
    public float clock;
    public int monsterCounter;
    /// <summary>
    /// Spawn period in whole seconds, shortened after each spawn.
    /// </summary>
    public int clockFrequency;

    public AudioSource musicSound;


    public virtual void Start() {
        characterFolder = new GameObject();
        characterFolder.name = "Character";
        monsterFolder = new GameObject();
        monsterFolder.name = "Monsters";
        monsters = new UnityScript.Lang.Array();
        tileFolder = new GameObject();
        tileFolder.name = "Tiles";
        tiles = new UnityScript.Lang.Array();
        colorFolder = new GameObject();
        colorFolder.name = "Color Circles";
        // The character comes first because addCircle reads character.model and addWeapon reads
        // character.transform.
        addCharacter(0, 0);
        addCircle(0);
        addCircle(1);
        addCircle(2);
        addWeapon(character);
        protolevelInit();
        clock = 0;
        monsterCounter = 0;
        clockFrequency = 15;
        musicSound = gameObject.AddComponent("AudioSource") as AudioSource;
        musicSound.clip = (AudioClip)Resources.Load("Sounds/music");
        musicSound.volume = 0.6f;
        musicSound.loop = true;
        musicSound.Play();


    }

    public virtual void Update() {
        clock += Time.deltaTime;
        spawnMonster();
    }

    public virtual void addCharacter(float x, float y) {
        GameObject obj = new GameObject();
        Component c = obj.AddComponent("Character");
        c.transform.parent = characterFolder.transform;
        c.transform.position = new Vector3(x, y, 0);
        // The component type is only known by name, so init is called dynamically by name with
        // this manager as its argument.
        UnityScript.Lang.UnityRuntimeServices.Invoke(c, "init", new object[]{this}, typeof(MonoBehaviour));
        character = (Character)c;
        c.name = "CharacterScript";
    }

    public virtual void addCircle(int color) {
        GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Cube);
        Component c = obj.AddComponent("ColorCircle");
        // The primitive's own collider is disabled and replaced by a half-size trigger box, so the
        // circle reports overlaps without blocking movement.
        obj.collider.enabled = false;
        obj.AddComponent(typeof(BoxCollider));
        ((BoxCollider)obj.GetComponent(typeof(BoxCollider))).isTrigger = true;
        ((BoxCollider)obj.GetComponent(typeof(BoxCollider))).size = new Vector3(0.5f, 0.5f, 0.5f);
        c.transform.parent = colorFolder.transform;
        UnityScript.Lang.UnityRuntimeServices.Invoke(c, "init", new object[]{color, character.model}, typeof(MonoBehaviour));
    }

    public virtual void spawnMonster() {
        // Spawns only in the first 0.1 s of each period, and only once per period because clock /
        // clockFrequency must exceed the count so far. On the first frame clock is about 0.016,
        // which gives 0.016 % 15 < 0.1 and 0.001 > 0, so one monster spawns at once; the next
        // spawns near 14.0 s, since the period is then 14.
        if (clock % clockFrequency >= .1f || clock / clockFrequency <= monsterCounter) return;
        float rx = UnityEngine.Random.Range(-10.0f, 10.0f);
        float ry = UnityEngine.Random.Range(-10.0f, 10.0f);
        // Random.Range with int bounds excludes the upper bound, so type is 1 to 5.
        var type = UnityEngine.Random.Range(1, 6);
        addMonster(rx, ry, character, type);
        monsterCounter++;
        // Truncation makes each spawn cut the period by one second: 15 → 14 → 13 … → 2 → 1. At 1
        // it stops shrinking.
        if (clockFrequency > 1) clockFrequency = (int)(clockFrequency*0.95f);
        print("spawned monster " + type + ", " + clockFrequency);
    }
    
    public virtual void addMonster(float x, float y, Character c, int type) {
        GameObject o = new GameObject();
        Component m = null;
        // The type picks the subclass by name, and any other value gets the base Monster.
        switch (type) {
            case 1:
                m = o.AddComponent("Monster1");
                break;
            case 2:
                m = o.AddComponent("Monster2");
                break;
            case 3:
                m = o.AddComponent("Monster3");
                break;
            case 4:
                m = o.AddComponent("Monster4");
                break;
            case 5:
                m = o.AddComponent("Monster5");
                break;
            case 6:
                m = o.AddComponent("Monster6");
                break;
            default:
                m = o.AddComponent("Monster");
                break;
        }
        
        m.transform.parent = monsterFolder.transform;
        m.transform.position = new Vector3(x, y, 0);
        UnityScript.Lang.UnityRuntimeServices.Invoke(m, "init", new object[]{c}, typeof(MonoBehaviour));
        monsters.Add(m);
        // Names use the list length after adding, so the first monster is Monster1 whatever its
        // type.
        m.name="Monster" + monsters.length;
    }

    public virtual void addWeapon(Character c) {
        GameObject obj = new GameObject();
        Component weap = obj.AddComponent("Weapon");
        weap.transform.position = character.transform.position;
        UnityScript.Lang.UnityRuntimeServices.Invoke(weap, "init", new object[]{c}, typeof(MonoBehaviour));
    }

    public virtual void addTile(float x, float y, string t) {
        GameObject obj = new GameObject();
        Component tile = obj.AddComponent("Tile");
        tile.transform.parent = tileFolder.transform;
        // Tiles sit at z = 1, behind the character and monsters at z = 0.
        tile.transform.position = new Vector3(x, y, 1);
        UnityScript.Lang.UnityRuntimeServices.Invoke(tile, "init", new object[]{t}, typeof(MonoBehaviour));
        tiles.Add(tile);
        tile.name = "Tile" + tiles.length;
    }

    public virtual void protolevelInit() {
        // Fills a 21 by 21 grid from -10 to 10. The 80 border cells become walls and the 361 inner
        // cells become floor.
        for (int i = -10; i<=10; i++) {
            for (int j = -10; j <= 10; j++) {
                if (i == -10 || i == 10 || j==-10 || j==10) {
                    addTile(i, j, "Wall");
                } else {
                    addTile(i, j, "Floor");
                }
            }
        }
    }

    public virtual void OnGUI() {
        GUI.Label(new Rect(0,0, Screen.width, Screen.height), "Health: " + character.health + "\nKilled Monsters: " +character.killedMonsters);
  }
}
