// Builds in code what the engine's scene and prefab data would hold: the gameplay root, the prefabs loaded by
// name, panels, list items, blank sprites and clips. Serialized fields are wired as the prefab data would.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace StoneHost
{
    /// <summary>
    /// Stands in for scene and prefab data: Build makes each asset in code and registers it with
    /// Resources under its object name, and Set, Get and Fill reach serialized fields by
    /// reflection.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Instance members of any visibility; used with DeclaredOnly while walking base types one
        /// by one, so a private field declared on a base class is still found.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// The assembly holding Ball; Keys and Kind look for classes only here, and Fill wires
        /// fields only on types declared here.
        /// </summary>
        static readonly Assembly Game = typeof(Ball).Assembly;
        /// <summary>
        /// Scale of Stone1 to Stone5, indexed i - 1; it also sets mass, so Stone3 at 0.62 weighs
        /// 62.
        /// </summary>
        public static readonly float[] StoneScale = { 1f, 0.8f, 0.62f, 0.48f, 0.36f };

        /// <summary>
        /// Registers the gameplay root, five stones, eleven normal and nine super notes, a clone
        /// note, one block per skill key, one reward per reward key, the particle prefabs, an item
        /// per UIID name plus six list-item names, and blank background sprites and sound clips.
        /// </summary>
        public static void Build()
        {
            Register(GamePlayRoot());
            for (int i = 1; i <= 5; i++) Register(Stone(i));
            for (int i = 1; i <= 11; i++) Register(NoteAsset("NormalNote" + i, typeof(Note), false));
            for (int i = 1; i <= 9; i++) Register(NoteAsset("SuperNote" + i, typeof(Note), true));
            Register(NoteAsset("CloneNote", typeof(CloneNote), false));
            foreach (string key in Keys(typeof(BaseSkill), () => TDUpgradeItemTable.GetUpgradeItemByGroup(2).Select(x => x.key)))
                Register(Block(key));
            foreach (string key in Keys(typeof(BaseReward), () => TDRandomRewardsTable.dataList.Select(x => x.resName)))
                Register(Reward(key));
            foreach (string n in new[] { "Secondar", "Show_Particle", "Damage_Particle", "Button_Particle" }) Register(Particles(n, 0));
            Register(Particles("Explosion_Particle", 4));
            foreach (object id in Enum.GetValues(typeof(UIID))) Register(Item(id.ToString()));
            foreach (string n in new[] { "BallButton", "BoosterButton", "UpgradeButton", "ShopButton", "MallButton", "DrillDownButton" })
                Register(Item(n));
            foreach (string n in new[] { "bg-1", "bg-2", "bg-3" }) Resources.Register(n, Blank<Sprite>(n));
            foreach (string n in new[] { SoundControl.Explosion_Sound, SoundControl.Tap_Sound, SoundControl.Split_Sound })
                Resources.Register(n, Blank<AudioClip>(n));
        }

        // The prefab names of a kind: the project's classes of that kind, plus the table's names.
        static string[] Keys(Type kind, Func<System.Collections.Generic.IEnumerable<string>> table)
        {
            // Every type assignable to kind except kind itself, by name, then the table's names; a
            // failing table read is logged to stderr and only the class names are used. Distinct
            // drops a name given by both.
            var keys = Game.GetTypes().Where(t => kind.IsAssignableFrom(t) && t != kind).Select(t => t.Name).ToList();
            try { keys.AddRange(table()); } catch (Exception e) { Console.Error.WriteLine("host: table: " + e.Message); }
            return keys.Distinct().ToArray();
        }

        static void Register(GameObject asset) { Resources.Register(asset.name, asset); }

        static GameObject GamePlayRoot()
        {
            // Builds four content roots, the controllers on children of SimulationMgr each wired
            // to its root, the camera and walls under CameraControl, backgrounds, and effect and
            // sound roots. Explicit wiring runs before Fill, so Fill only creates parts for fields
            // still left null.
            GameObject root = Engine.NewAsset("GamePlayRoot");
            root.AddComponent<GameplayRoot>();
            GameObject stones = Child(root, "StoneRoot"), notes = Child(root, "NoteRoot");
            GameObject skills = Child(root, "SkillRoot"), rewards = Child(root, "RewardRoot");

            GameObject sim = Child(root, "SimulationMgr");
            sim.AddComponent<SimulationMgr>();
            Set(Add<LevelControl>(sim), "m_InitPosition", stones.transform);
            BallControl balls = Add<BallControl>(sim);
            Set(balls, "m_BornPosition", stones.transform);
            Set(balls, "m_BallRoot", stones.transform);
            Set(Add<NoteControl>(sim), "m_ParentsRoot", notes.transform);
            Set(Add<SkillControl>(sim), "m_Root", skills.transform);
            Set(Add<RandomRewardsControl>(sim), "m_RandomRewardsRoot", rewards.transform);
            EdgeControl edges = Add<EdgeControl>(sim);

            CameraControl camCtl = Add<CameraControl>(root);
            GameObject camGo = Child(camCtl.gameObject, "MainCamera");
            camGo.tag = "MainCamera";
            camGo.transform.position = new Vector3(0, 0, -10);
            Camera cam = camGo.AddComponent<Camera>();
            Set(cam, "orthographic", true);
            // Half the view height in world units; Program.ToScreen derives pixels per unit from
            // it.
            cam.orthographicSize = 8.9f;
            Set(camCtl, "m_GameplayCamera", cam);
            Set(edges, "m_EdgeRoot", camCtl.transform);
            // Walls: the transform is the inner line, the box lies outside it.
            float w = 4.2f, h = 7.46f;
            // With w = 4.2 the left wall's 4-wide box, centred 2 further left, spans x -8.2 to
            // -4.2; the top line sits at 7.46 - 0.69 = 6.77 and the bottom at 1.38 - 7.46 = -6.08.
            // Each wall goes to both CameraControl and EdgeControl, since Set returns the value it
            // sets.
            Set(camCtl, "m_LeftEdge", Set(edges, "m_LeftEdge", Edge(camCtl, "LeftEdge", new Vector3(-w, 0), new Vector2(4, 40), new Vector2(-2, 0))));
            Set(camCtl, "m_RightEdge", Set(edges, "m_RightEdge", Edge(camCtl, "RightEdge", new Vector3(w, 0), new Vector2(4, 40), new Vector2(2, 0))));
            Set(camCtl, "m_TopEdge", Set(edges, "m_TopEdge", Edge(camCtl, "TopEdge", new Vector3(0, h - 0.69f), new Vector2(20, 4), new Vector2(0, 2))));
            Transform bottom = Edge(camCtl, "BottomEdge", new Vector3(0, 1.38f - h), new Vector2(20, 4), new Vector2(0, -2));
            Set(camCtl, "m_BottomEdge", Set(edges, "m_BottomEdge", bottom));
            bottom.gameObject.AddComponent<BottomEdge>();
            // The two triggers lie 3 units beyond the half-height, at y = -10.46 and 10.46, each
            // 30 wide and 2 tall.
            Trigger(Child(camCtl.gameObject, "OutEdge"), new Vector3(0, -h - 3), new Vector2(30, 2)).AddComponent<OutEdge>();
            Trigger(Child(camCtl.gameObject, "GoldFlyEdge"), new Vector3(0, h + 3), new Vector2(30, 2)).AddComponent<GoldFlyEdge>();

            BackgroundMgr bg = Add<BackgroundMgr>(root);
            SpriteRenderer[] layers = { Child(bg.gameObject, "Bg0").AddComponent<SpriteRenderer>(), Child(bg.gameObject, "Bg1").AddComponent<SpriteRenderer>() };
            Set(bg, "m_SpriteRendererArray", layers);
            Set(bg, "m_CameraTranform", camGo.transform);
            Set(Add<EffectControl>(root), "m_EffectRoot", Child(root, "EffectRoot").transform);
            Set(Add<SoundControl>(root), "m_SoundRoot", Child(root, "SoundRoot").transform);
            Add<DrilldownMgr>(root);
            Fill(root);
            return root;
        }

        static Transform Edge(Component parent, string name, Vector3 pos, Vector2 size, Vector2 offset)
        {
            GameObject go = Child(parent.gameObject, name);
            go.tag = "Edge";
            go.transform.position = pos;
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            Set(box, "size", size);
            Set(box, "offset", offset);
            return go.transform;
        }

        static GameObject Trigger(GameObject go, Vector3 pos, Vector2 size)
        {
            go.transform.position = pos;
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            Set(box, "size", size);
            Set(box, "isTrigger", true);
            return go;
        }

        /// <summary>
        /// Tag "Stone", layer 13, scaled by StoneScale; the collider radius 1.4 is in local units,
        /// so the scale shrinks it too, and mass follows the same scale with drag 2.
        /// </summary>
        static GameObject Stone(int i)
        {
            GameObject go = Engine.NewAsset("Stone" + i);
            go.tag = "Stone";
            go.layer = 13;
            go.transform.localScale = Vector3.one * StoneScale[i - 1];
            Ball ball = go.AddComponent<Ball>();
            Set(ball, "m_Sprite", go.AddComponent<SpriteRenderer>());
            Set(go.AddComponent<CircleCollider2D>(), "radius", 1.4f);
            Body(go, 100f * StoneScale[i - 1], 2f);
            return go;
        }

        static Rigidbody2D Body(GameObject go, float mass, float drag)
        {
            Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
            Set(rb, "mass", mass);
            Set(rb, "drag", drag);
            return rb;
        }

        /// <summary>
        /// A note prefab of type Note or CloneNote, tagged "Star" at half scale; its collider and a
        /// drag-free body of mass 1 are wired into the note, and m_DirArray gets an empty array
        /// rather than null.
        /// </summary>
        static GameObject NoteAsset(string name, Type type, bool super)
        {
            GameObject go = Engine.NewAsset(name);
            go.tag = "Star";
            go.transform.localScale = Vector3.one * 0.5f;
            Component note = go.AddComponent(type);
            Set(note, "m_NoteIconSprite", go.AddComponent<SpriteRenderer>());
            CircleCollider2D col = go.AddComponent<CircleCollider2D>();
            Set(col, "radius", 0.4f);
            Set(note, "m_NoteCollider", col);
            Set(note, "m_Rigidbody", Body(go, 1f, 0f));
            Set(note, "m_IsSuperNote", super);
            Set(note, "m_DirArray", new Vector2[0]);
            return go;
        }

        /// <summary>
        /// An exact name match assignable to kind wins; otherwise the first guess found anywhere in
        /// the key, ignoring case, selects the first type whose name starts with that guess; with
        /// no guess in the key, kind itself is returned. So a key "DamageBlock2" with no class of
        /// that name picks a type starting with "Damage", and guess order decides when a key holds
        /// two.
        /// </summary>
        static Type Kind(string key, Type kind, params string[] guesses)
        {
            Type t = Game.GetTypes().FirstOrDefault(x => x.Name == key && kind.IsAssignableFrom(x));
            for (int i = 0; t == null && i < guesses.Length; i++)
                if (key.IndexOf(guesses[i], StringComparison.OrdinalIgnoreCase) >= 0)
                    t = Game.GetTypes().First(x => x.Name.StartsWith(guesses[i]) && kind.IsAssignableFrom(x));
            return t ?? kind;
        }

        /// <summary>
        /// A 1.2 × 0.4 box per skill key; a GainDevice gets a trigger box and its own body, a
        /// DamageBlock is born at (3.82, 0) and every other skill at (0, -4.5).
        /// </summary>
        static GameObject Block(string key)
        {
            GameObject go = Engine.NewAsset(key);
            Type type = Kind(key, typeof(BaseSkill), "Clone", "Damage", "Gain");
            BaseSkill skill = (BaseSkill)go.AddComponent(type);
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            Set(box, "size", new Vector2(1.2f, 0.4f));
            if (skill is GainDevice)
            {
                Set(box, "isTrigger", true);
                Set(skill, "m_RigidBody", Body(go, 1f, 1f));
            }
            skill.bornPosition = skill is DamageBlock ? new Vector3(3.82f, 0, 0) : new Vector3(0, -4.5f, 0);
            Fill(go);
            return go;
        }

        /// <summary>
        /// Adds the class found by Kind and a trigger box, then the parts each known reward class
        /// reads: drag and tap handlers and a coin effect for a normal treasure box; a trigger
        /// circle, green effect and kinematic body for the puffer; a line renderer, start and end
        /// effects and a shoot point 0.6 above the body for the laser gun.
        /// </summary>
        static GameObject Reward(string name)
        {
            GameObject go = Engine.NewAsset(name);
            Type type = Kind(name, typeof(BaseReward), "Treasure", "Puffer", "Laser");
            Component r = go.AddComponent(type);
            Set(go.AddComponent<BoxCollider2D>(), "isTrigger", true);
            if (r is TreasureBoxNormal)
            {
                Set(r, "m_QuickDrag", go.AddComponent<QuickDrag>());
                Set(r, "m_QuickTap", go.AddComponent<QuickTap>());
                Set(r, "m_test", Particles(Child(go, "Coins"), 1));
            }
            else if (r is Puffer)
            {
                Set(r, "m_QuickDrag", go.AddComponent<QuickDrag>());
                GameObject trig = Child(go, "DamageTrigger");
                CircleCollider2D c = trig.AddComponent<CircleCollider2D>();
                Set(c, "radius", 1.2f);
                Set(c, "isTrigger", true);
                Set(r, "m_DamageTrigger", trig.transform);
                Set(r, "m_GreenParticle", Particles(Child(go, "Green"), 1));
                Body(go, 1f, 0f);
                Set(go.GetComponent<Rigidbody2D>(), "isKinematic", true);
            }
            else if (r is LaserGun)
            {
                // The gun's body is never in its own beam's way: it sits on the Ignore Raycast layer.
                go.layer = 2;
                GameObject line = Child(go, "Laser");
                LineRenderer lr = line.AddComponent<LineRenderer>();
                if (lr.sharedMaterial == null) Set(lr, "sharedMaterial", Blank<Material>("laser"));
                Set(r, "m_LaserLineRendererParticle", line);
                Set(r, "m_LaserStartParticle", Particles(Child(go, "LaserStart"), 1));
                Set(r, "m_LaserEndParticle", Particles(Child(go, "LaserEnd"), 1));
                GameObject shoot = Child(go, "Shoot");
                shoot.transform.localPosition = new Vector3(0, 0.6f, 0);
                Set(r, "m_ShootTransform", shoot.transform);
            }
            Fill(go);
            return go;
        }

        static GameObject Particles(string name, int children) { return Particles(Engine.NewAsset(name), children); }

        /// <summary>
        /// A ParticleSystem on go and one on each of the given number of children Part0, Part1 and
        /// so on; Show counts only the root, so the prefab counts once.
        /// </summary>
        static GameObject Particles(GameObject go, int children)
        {
            go.AddComponent<ParticleSystem>();
            for (int i = 0; i < children; i++) Child(go, "Part" + i).AddComponent<ParticleSystem>();
            return go;
        }

        // A panel or list item: its class (named like the prefab) on the root, every field wired to a child.
        static GameObject Item(string name)
        {
            GameObject go = Engine.NewAsset(name);
            // The class named exactly like the prefab, if the game has one; without it the object
            // stays bare. DrillDownPanel also gets its four fixed vectors before Fill.
            Type t = Game.GetTypes().FirstOrDefault(x => x.Name == name && typeof(MonoBehaviour).IsAssignableFrom(x));
            if (t != null) go.AddComponent(t);
            if (t == typeof(DrillDownPanel))
            {
                MonoBehaviour p = go.GetComponent<DrillDownPanel>();
                Set(p, "m_StepPosition", new Vector3(0, 100, 0));
                Set(p, "m_StartPosition", new Vector3(0, -600, 0));
                Set(p, "m_EndPosition", new Vector3(0, 600, 0));
                Set(p, "m_DrillDownStep", new Vector3(0, -20, 0));
            }
            Fill(go);
            return go;
        }

        // Wires every still-empty serialized field of the project's behaviours in the tree, as prefab data would:
        // a component of that type on the same object, else a new child named after the field.
        public static void Fill(GameObject go)
        {
            var done = new System.Collections.Generic.HashSet<MonoBehaviour>();
            // Repeats until a pass finds no unseen behaviour: wiring a field can add a child
            // carrying a new project behaviour whose own fields need the next pass. done.Add is
            // the filter, true only the first time a behaviour is met, and inactive objects are
            // included. The base-type walk stops at the first type outside the game assembly, and
            // only public or [SerializeField] fields are considered.
            for (MonoBehaviour[] todo; (todo = go.GetComponentsInChildren<MonoBehaviour>(true).Where(done.Add).ToArray()).Length > 0;)
                foreach (MonoBehaviour mb in todo)
                for (Type t = mb.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                            FillField(mb, f);
        }

        /// <summary>
        /// Color is a value type and never null, so its all-default value counts as empty and
        /// becomes white; any other non-null value is kept. A null Color[] gets five colors, a null
        /// Unity object field one part, and a null array of Unity objects three parts named after
        /// the field plus 0, 1, 2. The m_ prefix is dropped, so m_ConfirmButton is wired to a child
        /// "ConfirmButton". Other field types stay untouched.
        /// </summary>
        static void FillField(MonoBehaviour mb, FieldInfo f)
        {
            Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : null;
            object v = f.GetValue(mb);
            string name = f.Name.StartsWith("m_") ? f.Name.Substring(2) : f.Name;
            if (ft == typeof(Color) && v.Equals(default(Color))) f.SetValue(mb, Color.white);
            else if (v != null) return;
            else if (ft == typeof(Color[])) f.SetValue(mb, new[] { Color.white, Color.gray, Color.yellow, Color.cyan, Color.green });
            else if (typeof(UnityEngine.Object).IsAssignableFrom(ft)) f.SetValue(mb, Part(mb.gameObject, ft, name));
            else if (et != null && typeof(UnityEngine.Object).IsAssignableFrom(et))
            {
                IList arr = Array.CreateInstance(et, 3);
                for (int i = 0; i < arr.Count; i++) arr[i] = Part(mb.gameObject, et, name + i);
                f.SetValue(mb, arr);
            }
        }

        /// <summary>
        /// A GameObject field gets a new child and a non-component Unity object, such as a Sprite,
        /// a blank instance. A component already on go is reused, except Transform and
        /// RectTransform, which always get a child of their own; otherwise the new child's
        /// transform or a new component is returned, or null for an abstract type, the child being
        /// made anyway.
        /// </summary>
        static object Part(GameObject go, Type t, string name)
        {
            if (t == typeof(GameObject)) return Child(go, name);
            if (!typeof(Component).IsAssignableFrom(t)) return Blank(t, name);
            if (t != typeof(Transform) && t != typeof(RectTransform) && go.GetComponent(t) != null) return go.GetComponent(t);
            GameObject c = Child(go, name);
            if (t == typeof(Transform)) return c.transform;
            return t.IsAbstract ? null : c.AddComponent(t);
        }

        /// <summary>
        /// worldPositionStays is false, so the child keeps local zero position, no rotation and
        /// unit scale under its parent.
        /// </summary>
        public static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static T Add<T>(GameObject parent) where T : Component { return Child(parent, typeof(T).Name).AddComponent<T>(); }

        public static T Blank<T>(string name) where T : UnityEngine.Object { return (T)Blank(typeof(T), name); }

        /// <summary>
        /// Creates through a constructor that may be non-public and names the result.
        /// </summary>
        static UnityEngine.Object Blank(Type t, string name)
        {
            UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        // Sets a field or property by name, as the prefab data would; returns the value.
        public static T Set<T>(object target, string member, T value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, All | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return value; }
                PropertyInfo p = t.GetProperty(member, All | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, value); return value; }
            }
            Console.Error.WriteLine("host: no " + member + " on " + target.GetType().Name);
            return value;
        }

        /// <summary>
        /// The same search as Set, read-only; a null target or missing member gives null, so
        /// chained Get calls on an absent part yield null instead of throwing.
        /// </summary>
        public static object Get(object target, string member)
        {
            for (Type t = target?.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, All | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(target);
                PropertyInfo p = t.GetProperty(member, All | BindingFlags.DeclaredOnly);
                if (p != null) return p.GetValue(target);
            }
            return null;
        }
    }
}
