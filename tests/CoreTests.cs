/*
 * Unit tests for pieces that can be checked without playing a scene: the shipped ship and tower
 * data as read by JsonTool, the rules of its dictionary parser, the object pool, particle scaling
 * and the Ceto shore-mask functions. Tests that touch game objects begin with Play.Fresh, and
 * Engine.Frame advances one frame wherever a destruction or a component's first update must take
 * effect. Red and Near are helpers for the mask checks: one reads a texture's red channel, and the
 * other compares floats within 1e-4.
 */
using System.Collections.Generic;
using Ceto;
using Ceto.Common.Containers.Interpolation;
using UnityEngine;
using Xunit;

public class CoreTests
{
    // --- JsonTool on the shipped data and on the rules of its regex parser ---

    [Fact]
    public void ShipAndTowerDataInitialise()
    {
        Play.Fresh();
        // Ship 1003 in ShipData is expected to be the Arkansas, with 1800 HP and a 700 attack
        // range. InitDataBase fills the player singleton and returns text that opens with the
        // name, so both are checked.
        var ship = Singleton<JsonTool>.Instance.ResolveJsonShip("ShipData", 1003);
        string text = PlayerMessageScr.Instance.InitDataBase(ship);
        Assert.Equal("Arkansas", PlayerMessageScr.Instance.mName);
        Assert.Equal(1800f, PlayerMessageScr.Instance.mMaxHP);
        Assert.Equal(1800f, PlayerMessageScr.Instance.CurHP);
        Assert.Equal(700f, PlayerMessageScr.Instance.mAttackRange);
        Assert.StartsWith("Arkansas", text);

        var tower = new GameObject("PlasmaTower");
        tower.SetActive(false);
        var c = tower.AddComponent<CannonBase>();
        c.InitDataBase(Singleton<JsonTool>.Instance.ResolveJsonTower("TowerData", "PlasmaTower"));
        // A freshly initialised tower starts at full HP, so CurHp equals maxHP and the HP slider
        // reads 1.
        Assert.Equal(500f, c.maxHP);
        Assert.Equal(500f, c.CurHp);
        Assert.Equal(50f, c.recover_HP);
        Assert.Equal("PlasmaFlash", c.fxRes);
        Assert.Equal(1f, c.sliderHP.Hp.value);
    }

    [Fact]
    public void ToDictionaryRules()
    {
        // The input packs every case into one object: a padded string, a negative integer, a
        // float, a boolean, a null, an array of objects, and the key a given twice.
        var d = JsonTool.ToDictionary("{\"a\": \" x \",\"n\":-12,\"f\":1.5,\"b\":true,\"z\":null,\"l\":[{\"k\":\"v\"},{\"k\":\"w\"}],\"a\":\"second\"}");
        // Surrounding spaces are trimmed, and the first a wins: the later "second" does not
        // replace it.
        Assert.Equal("x", d["a"]);
        // Numbers and booleans come back as their text, not as parsed values.
        Assert.Equal("-12", d["n"]);
        Assert.Equal(("1.5", "true"), (d["f"], d["b"]));
        // A JSON null keeps its key, with a null value.
        Assert.True(d.ContainsKey("z"));
        Assert.Null(d["z"]);
        var l = Assert.IsType<List<Dictionary<string, object>>>(d["l"]);
        Assert.Equal(2, l.Count);
        Assert.Equal("v", l[0]["k"]);
        Assert.Equal("w", l[1]["k"]);

        // A top-level array has no key of its own, so its objects are returned under the single
        // key List.
        var top = JsonTool.ToDictionary("[{\"k\":\"1\"},{\"k\":\"2\"}]");
        Assert.Equal(new[] { "List" }, top.Keys);
        var items = Assert.IsType<List<Dictionary<string, object>>>(top["List"]);
        Assert.Equal(new object[] { "1", "2" }, new[] { items[0]["k"], items[1]["k"] });
    }

    // --- ObjectPoolScr ---

    [Fact]
    public void PoolReusesSavedAndReplacesDestroyed()
    {
        Play.Fresh();
        var prefab = Resources.Load("FX/PoolTest") as GameObject;
        var pool = ObjectPoolScr.Instance;
        // The first Get on an empty pool clones the prefab, hence the (Clone) suffix.
        var obj = pool.Get(prefab, new Vector3(1, 2, 3), Quaternion.identity);
        Assert.Equal("PoolTest(Clone)", obj.name);
        Assert.True(obj.activeSelf);

        pool.Save(obj);
        Assert.False(obj.activeSelf);
        // Save deactivated the object, and Get hands the same one back, active again and moved to
        // the new position.
        var again = pool.Get(prefab, new Vector3(4, 5, 6), Quaternion.identity);
        Assert.Same(obj, again);
        Assert.True(again.activeSelf);
        Assert.Equal(new Vector3(4, 5, 6), again.transform.position);

        pool.Save(again);
        // The pool still holds the destroyed object. After the frame that object compares equal to
        // null, so Get must pass over it and clone a new one.
        UnityEngine.Object.Destroy(again);
        Engine.Frame();
        Assert.True(again == null);
        var fresh = pool.Get(prefab, Vector3.zero, Quaternion.identity);
        Assert.NotSame(again, fresh);
        Assert.False(fresh == null);
        Assert.True(fresh.activeSelf);
    }

    // --- ScaleParticles (job 19) ---

    [Fact]
    public void ScaleParticlesScalesByScaleSize()
    {
        Play.Fresh();
        var fx = new GameObject("Fx");
        fx.SetActive(false);
        var ps = fx.AddComponent<ParticleSystem>();
        ps.startSize = 2;
        var r = fx.AddComponent<ParticleSystemRenderer>();
        r.lengthScale = 3;
        r.velocityScale = 4;
        var child = new GameObject("Child");
        child.transform.SetParent(fx.transform);
        var cps = child.AddComponent<ParticleSystem>();
        cps.startSize = 5;
        // ScaleSize is set while the object is inactive, and the scaling is checked only after
        // activation and one frame.
        fx.AddComponent<ScaleParticles>().ScaleSize = 2;
        fx.SetActive(true);
        Engine.Frame();

        // Every size and scale, including the child's particle system, is multiplied by ScaleSize:
        // 2 becomes 4, 3 becomes 6, 4 becomes 8 and 5 becomes 10.
        float m = 2;
        Assert.Equal(2 * m, ps.startSize, 3);
        Assert.Equal(3 * m, r.lengthScale, 3);
        Assert.Equal(4 * m, r.velocityScale, 3);
        Assert.Equal(5 * m, cps.startSize, 3);
    }

    // --- Ceto.ShoreMaskGenerator (job 20) ---

    static float[] Red(Texture2D t)
    {
        // Each pixel's alpha must match its red, so the masks can be checked through red alone.
        var p = t.GetPixels();
        var r = new float[p.Length];
        for (int i = 0; i < p.Length; i++) { Assert.Equal(p[i].r, p[i].a); r[i] = p[i].r; }
        return r;
    }

    [Fact]
    public void HeightMapIsWorldHeightsRowByRow()
    {
        Play.Fresh();
        // Heights are fractions of size.y (600), offset by the terrain's y position (-100).
        var data = new TerrainData { heightmapResolution = 3, size = new Vector3(100, 600, 100) };
        data.SetHeights(0, 0, new float[3, 3] { { 0, 0.25f, 0.5f }, { 0.75f, 1, 0.1f }, { 0, 0, 0.5f } });
        var t = new GameObject("T").AddComponent<Terrain>();
        t.terrainData = data;
        t.transform.position = new Vector3(0, -100, 0);
        float[] h = ShoreMaskGenerator.CreateHeightMap(t);
        Assert.Equal(9, h.Length);
        // The index is row times 3 plus column. So h[1] is 0.25 times 600 minus 100, or 50; h[3]
        // is the second row's 0.75, or 350; and h[8] is 0.5, or 200.
        Assert.Equal(-100f, h[0], 3);
        Assert.Equal(50f, h[1], 3);
        Assert.Equal(350f, h[3], 3);
        Assert.Equal(500f, h[4], 3);
        Assert.Equal(200f, h[8], 3);
    }

    [Fact]
    public void MasksFromArraysAndInterpolatedGrids()
    {
        var f = TextureFormat.RGBA32;
        // With the arguments 0 and 10, a height above 0 gives 1. A height of -4 gives 1 minus
        // 4/10, or 0.6, and -10 or lower gives 0.
        Assert.Equal(new[] { 1f, 0.6f, 0f, 0f }, Red(ShoreMaskGenerator.CreateMask(new float[] { 5, -4, -10, -20 }, 2, 0, 10, f)), new Near());
        // The clip mask is 1 only strictly above the level 0. So 0.5 and 3 give 1, while 0 itself
        // and -1 give 0.
        Assert.Equal(new[] { 1f, 0f, 0f, 1f }, Red(ShoreMaskGenerator.CreateClipMask(new float[] { 0.5f, 0, -1, 3 }, 2, 0, f)));

        var grid = new InterpolatedArray2f(2, 2, 1);
        new float[] { 0, -10, -10, -20 }.CopyTo(grid.Data, 0);
        // The 2 by 2 grid is sampled onto 3 by 3. m[1] falls midway between 0 and -10, so -5 gives
        // 0.5; the centre m[4] averages all four corners to -10, giving 0.
        float[] m = Red(ShoreMaskGenerator.CreateMask(grid, 3, 3, 0, 10, f));
        Assert.Equal(9, m.Length);
        Assert.Equal(1f, m[0], 4);
        Assert.Equal(0.5f, m[1], 4);
        Assert.Equal(0f, m[4], 4);
        // Against level -15, only the corner at -20 lies below, so it alone is 0.
        Assert.Equal(new[] { 1f, 1f, 1f, 0f }, Red(ShoreMaskGenerator.CreateClipMask(grid, 2, 2, -15, f)));
    }

    class Near : IEqualityComparer<float>
    {
        /// <summary>
        /// GetHashCode returns a constant so that values within the tolerance are never split by
        /// their hash.
        /// </summary>
        public bool Equals(float a, float b) => System.Math.Abs(a - b) < 1e-4;
        public int GetHashCode(float v) => 0;
    }
}
