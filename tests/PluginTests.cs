/*
 * Tests the plugin against the stub engine and the stub loader. Each test first writes a text
 * bundle next to the test binaries, then starts the plugin on a new GameObject. It then reads the
 * static ReplacementMaterials dictionary. The second test also ends a level's loading animation
 * and checks which of a renderer's materials were swapped.
 */
using System;
using System.IO;
using StinkyPaintingReplacement;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PluginTests
    {
        private static readonly string bundlePath = Path.Combine(AppContext.BaseDirectory, "stinky_paintings");

        // Writes the bundle beside the plugin's DLL, or takes it away when null, then starts the plugin.
        private static void StartPlugin(string bundle)
        {
            // The dictionary is static and shared by every test, so it is cleared before each
            // start, whatever an earlier test left in it.
            StinkyPaintingReplacementBase.ReplacementMaterials.Clear();
            if (bundle == null)
            {
                File.Delete(bundlePath);
            }
            else
            {
                File.WriteAllText(bundlePath, bundle);
            }
            new GameObject("Plugin").AddComponent<StinkyPaintingReplacementBase>();
        }

        [Fact]
        public void StartLoadsBundleMaterialsIgnoringCase()
        {
            // "Painting" and "PAINTING" differ only in case and share one key, with the later
            // line's material, "PAINTING", kept; adding "Frame" gives 2 entries.
            StartPlugin("Painting\nPAINTING\nFrame\n");
            Assert.Equal(2, StinkyPaintingReplacementBase.ReplacementMaterials.Count);
            Assert.Equal("PAINTING", StinkyPaintingReplacementBase.ReplacementMaterials["painting"].name);

            // With the file deleted there is no bundle to load, so the dictionary stays empty.
            StartPlugin(null);
            Assert.Empty(StinkyPaintingReplacementBase.ReplacementMaterials);
        }

        [Fact]
        public void LevelLoadSwapsOnlyMatchingMaterials()
        {
            StartPlugin("Painting\n");
            Material wall = new Material { name = "Wall" };
            MeshRenderer renderer = new GameObject("Frame").AddComponent<MeshRenderer>();
            // The three slots cover a lowercase name that should match "Painting", a null slot
            // that must stay null, and an unlisted material whose same instance must remain.
            renderer.sharedMaterials = new[] { new Material { name = "painting" }, null, wall };

            new GameObject("LoadingUI").AddComponent<LoadingUI>().LevelAnimationComplete();

            Material[] materials = renderer.sharedMaterials;
            Assert.Same(StinkyPaintingReplacementBase.ReplacementMaterials["Painting"], materials[0]);
            Assert.Null(materials[1]);
            Assert.Same(wall, materials[2]);
        }
    }
}
