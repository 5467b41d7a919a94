// The two scenes, created as the engine would load them from their files.
using System.Collections.Generic;
using DigitalRuby.PyroParticles;
using UnityEngine;
using UnityEngine.UI;

public static partial class Game {
    static readonly int environment = LayerMask.NameToLayer("Environment");

    public static void Survival() {
        Begin();
        GameObject ui = new GameObject("UI");
        PlayerUI playerUI = ui.AddComponent<PlayerUI>();
        playerUI.HealthProgress = Bar(ui, "Health");
        playerUI.HungerProgress = Bar(ui, "Hunger");
        playerUI.ThirstProgress = Bar(ui, "Thirst");

        GameObject arrow = new GameObject("Arrow");
        arrow.AddComponent<Arrow>().speed = 0.5f;
        Box(arrow, 0.2f, 0.2f).isTrigger = true;
        arrow.SetActive(false);

        GameObject player = new GameObject("Player");
        Player control = player.AddComponent<Player>();
        control.progressBar = Bar(ui, "Progress");
        control.arrowPrefab = arrow;
        player.AddComponent<NavMeshAgent>();
        Box(player, 1, 2);
        Child(player, "Model").AddComponent<Animator>();

        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 30, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<CompleteProject.CameraFollow>().target = player.transform;
        SSAO ssao = camera.AddComponent<SSAO>();
        ssao.ssaoShader = new Shader();
        ssao.NoiseTexture = new Texture2D(4, 4);

        Node<BasicTree>("Tree", new Vector3(6, 0, 3), 4);
        Node<BasicTree>("Tree", new Vector3(-5, 0, 6), 4);
        Node<BasicRock>("Rock", new Vector3(4, 0, -6), 1.5f);
        Node<BasicRock>("Rock", new Vector3(-7, 0, -3), 1.5f);
        Beast("Animal", new Vector3(15, 0, 12), 1.5f, "grunt");
        Beast("Animal", new Vector3(-18, 0, 10), 1.5f, "grunt");
        Beast("Animal", new Vector3(10, 0, -20), 1.5f, "grunt");
    }

    public static void Pigs() {
        Begin();
        Text text = new GameObject("UI").AddComponent<Text>();
        text.text = "The boss has come!";
        text.enabled = false;

        GameObject boss = Beast("Boss", new Vector3(0, 0, 40), 3, "roar");
        boss.SetActive(false);

        GameObject player = new GameObject("Player");
        PiggiePlayer pig = player.AddComponent<PiggiePlayer>();
        pig.clips = new List<AudioClip> { Clip("oink"), Clip("grunt"), Clip("snort") };
        pig.text = text;
        pig.boss = boss.GetComponent<Animal>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<LineRenderer>();
        Box(player, 1, 1);
        Child(player, "Model").AddComponent<Animator>();
        // The model faces its local X, so the flame's forward is turned to it.
        GameObject fire = Child(player, "Fire");
        fire.transform.localPosition = new Vector3(1, 0.5f, 0);
        fire.transform.localRotation = Quaternion.Euler(0, 90, 0);
        fire.AddComponent<FireBaseScript>();
        Child(player, "Player Voice").AddComponent<AudioSource>();

        GameObject piggie = Beast("Piggie", Vector3.zero, 1, "squeal");
        piggie.SetActive(false);
        new GameObject("PigSpawner").AddComponent<PigSpawner>().PiggiePrefab = piggie;

        GameObject rig = new GameObject("Camera Rig");
        rig.AddComponent<FollowPlayer>();
        GameObject camera = Child(rig, "Main Camera");
        camera.transform.localPosition = new Vector3(-10, 6, 0);
        camera.transform.localRotation = Quaternion.Euler(20, 90, 0);
        camera.AddComponent<Camera>();
    }

    static void Begin() {
        Scene.Clear();
        Random.InitState(1);
        GameObject terrain = new GameObject("Terrain");
        terrain.layer = environment;
        terrain.AddComponent<Terrain>();
        Box(terrain, 500, 1).center = new Vector3(0, -0.5f, 0);
    }

    static GameObject Child(GameObject parent, string name) {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = Vector3.zero;
        return child;
    }

    // A box standing on the object's position.
    static Collider Box(GameObject o, float width, float height) {
        Collider box = o.AddComponent<Collider>();
        box.center = new Vector3(0, height / 2, 0);
        box.size = new Vector3(width, height, width);
        return box;
    }

    static Image Bar(GameObject ui, string name) {
        return Child(ui, name).AddComponent<Image>();
    }

    static AudioClip Clip(string name) {
        return new AudioClip { name = name };
    }

    static void Node<T>(string name, Vector3 position, float height) where T : BaseObject, new() {
        GameObject node = new GameObject(name);
        node.transform.position = position;
        node.layer = environment;
        node.AddComponent<T>();
        node.AddComponent<Rigidbody>().isKinematic = true;
        Box(node, 1, height);
    }

    static GameObject Beast(string name, Vector3 position, float size, string sound) {
        GameObject beast = new GameObject(name);
        beast.transform.position = position;
        beast.layer = LayerMask.NameToLayer("Animals");
        beast.AddComponent<Animal>().roasted = new Material(new Shader()) { name = "roasted" };
        beast.AddComponent<NavMeshAgent>();
        beast.AddComponent<Animator>();
        Box(beast, size, size);
        Child(beast, "Body").AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { new Material(null), new Material(null) };
        Child(beast, name + " Voice").AddComponent<AudioSource>().clip = Clip(sound);
        return beast;
    }
}
