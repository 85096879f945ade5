/*
 * Component-level checks of the rounded-image corner modifiers, their names, the material info
 * text, the shared empty sprite and ES2 round trips for an audio clip and the tower and tile
 * components. A Game is still made in each test so that ES2 saves go to a fresh data folder, which
 * is deleted when the test ends. Parts are made directly with Part<T> and called without any
 * player commands.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI.ProceduralImage;
using Xunit;

public class PartsTests
{
    /// <summary>
    /// Builds a new, inactive GameObject named after the type for each call and returns the added
    /// component, so no part is shared between calls or tests.
    /// </summary>
    static T Part<T>() where T : Component
    {
        var holder = new GameObject(typeof(T).Name);
        holder.SetActive(false);
        return holder.AddComponent<T>();
    }

    [Fact]
    public void J28_ModifiersGiveTheCornerRadiiTheirCommentsGive()
    {
        using (new Game())
        {
            // Two sizes: a wide 200 × 80 rect and a small 4 × 6 one.
            var wide = new Rect(0, 0, 200, 80);
            var small = new Rect(0, 0, 4, 6);
            // Both results are half of the shorter side: 80 / 2 = 40 for the wide rect and 4 / 2 =
            // 2 for the small one.
            Assert.Equal(new Vector4(40, 40, 40, 40), Part<RoundModifier>().CalculateRadius(wide));
            Assert.Equal(new Vector4(2, 2, 2, 2), Part<RoundModifier>().CalculateRadius(small));

            var free = Part<FreeModifier>();
            free.Radius = new Vector4(1, 2, 3, 4);
            // The free radii come back unchanged whatever the rect's size.
            Assert.Equal(new Vector4(1, 2, 3, 4), free.CalculateRadius(wide));
            Assert.Equal(new Vector4(1, 2, 3, 4), free.CalculateRadius(small));

            var uniform = Part<UniformModifier>();
            uniform.Radius = 7;
            Assert.Equal(new Vector4(7, 7, 7, 7), uniform.CalculateRadius(small));

            var edge = Part<OnlyOneEdgeModifier>();
            edge.Radius = 5;
            // Radii are listed as x, y, z, w. Each edge rounds the two corners it touches, for
            // example Top sets x and y, Left sets x and w. An undefined side value of 9 rounds no
            // corner.
            var expected = new[]
            {
                (OnlyOneEdgeModifier.ProceduralImageEdge.Top, new Vector4(5, 5, 0, 0)),
                (OnlyOneEdgeModifier.ProceduralImageEdge.Right, new Vector4(0, 5, 5, 0)),
                (OnlyOneEdgeModifier.ProceduralImageEdge.Bottom, new Vector4(0, 0, 5, 5)),
                (OnlyOneEdgeModifier.ProceduralImageEdge.Left, new Vector4(5, 0, 0, 5)),
                ((OnlyOneEdgeModifier.ProceduralImageEdge)9, new Vector4(0, 0, 0, 0)),
            };
            foreach (var (side, radii) in expected)
            {
                edge.Side = side;
                Assert.Equal(radii, edge.CalculateRadius(wide));
            }
        }
    }

    [Fact]
    public void J28_ModifierNamesMaterialInfoTextAndEmptySprite()
    {
        using (new Game())
        {
            // Reads the Name of each type's ModifierID attribute; a type without one would throw
            // here.
            string Name(System.Type t) => t.GetCustomAttribute<ModifierID>().Name;
            Assert.Equal("Round", Name(typeof(RoundModifier)));
            Assert.Equal("Free", Name(typeof(FreeModifier)));
            Assert.Equal("Uniform", Name(typeof(UniformModifier)));
            Assert.Equal("Only One Edge", Name(typeof(OnlyOneEdgeModifier)));

            var info = new ProceduralImageMaterialInfo(10, 20, 0.5f, new Vector4(1, 2, 3, 4), 3);
            // Vector4 is written in Unity's default one-decimal form, so a radius of 1 prints as
            // 1.0.
            Assert.Equal("width:10,height:20,pws:0.5,radius:(1.0, 2.0, 3.0, 4.0),bw:3", info.ToString());

            Sprite sprite = EmptySprite.Get();
            // A second Get must return the same sprite instance.
            Assert.Same(sprite, EmptySprite.Get());
            Assert.Equal(1, sprite.texture.width);
            Assert.Equal(1, sprite.texture.height);
            Assert.Equal(new Rect(0, 0, 1, 1), sprite.rect);
            // The texture's private pixels field is read by reflection to show that its single
            // pixel is white.
            var pixels = (Color[])typeof(Texture2D).GetField("pixels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sprite.texture);
            Assert.True(pixels.Single() == Color.white);
        }
    }

    [Fact]
    public void J29_AudioClipComesBackEqualFromTheSave()
    {
        using (new Game())
        {
            // Three frames of two channels make six interleaved floats, the sample count that
            // SetData and GetData use here.
            float[] samples = { 0.5f, -0.25f, 1f, 0f, -1f, 0.125f };
            AudioClip clip = AudioClip.Create("Blip", 3, 2, 22050, false);
            clip.SetData(samples, 0);
            ES2.Save(clip, "clip.es");
            AudioClip loaded = ES2.Load<AudioClip>("clip.es");

            // The loaded clip is a new object whose name, sample count, channels, frequency and
            // every sample value match the one saved.
            Assert.NotSame(clip, loaded);
            Assert.Equal("Blip", loaded.name);
            Assert.Equal(3, loaded.samples);
            Assert.Equal(2, loaded.channels);
            Assert.Equal(22050, loaded.frequency);
            var data = new float[6];
            loaded.GetData(data, 0);
            Assert.Equal(samples, data);
        }
    }

    [Fact]
    public void J29_TowerAndTileTypesComeBackFromTheSave()
    {
        using (new Game())
        {
            var main = Part<TowerMain>();
            main.tag = "Tower"; main.TowerName = "Laser"; main.cost = 300; main.RefundAmount = 250; main.range = 5; main.level = 2;
            // Each part is saved under its own tag in one file, and each load reads back only the
            // entry it names.
            ES2.Save(main, "parts.es?tag=main");
            var coins = Part<TowerCoins>();
            coins.CoinsEarned = 42;
            ES2.Save(coins, "parts.es?tag=coins");
            var perks = Part<TowerPerks>();
            perks.Laser = true; perks.Air = false; perks.FreezeLaser = true;
            ES2.Save(perks, "parts.es?tag=perks");
            var tile = Part<Tile>();
            tile.tag = "BuiltTile"; tile.build = "Laser"; tile.level = 2; tile.buildable = false;
            ES2.Save(tile, "parts.es?tag=tile");

            var m = ES2.Load<TowerMain>("parts.es?tag=main");
            Assert.NotSame(main, m);
            // Tags are compared too, so the tag set on the GameObject must come back along with
            // the component's fields.
            Assert.Equal(("Tower", "Laser", 300, 250, 5, 2), (m.tag, m.TowerName, m.cost, m.RefundAmount, m.range, m.level));
            Assert.Equal(42, ES2.Load<TowerCoins>("parts.es?tag=coins").CoinsEarned);
            var p = ES2.Load<TowerPerks>("parts.es?tag=perks");
            Assert.Equal((true, false, true), (p.Laser, p.Air, p.FreezeLaser));
            var t = ES2.Load<Tile>("parts.es?tag=tile");
            Assert.Equal(("BuiltTile", "Laser", 2, false), (t.tag, t.build, t.level, t.buildable));
        }
    }
}
