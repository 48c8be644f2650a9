// Does the host's part: the loader starts the plugin, then the game ends a level's loading animation.
using System;
using System.Collections.Generic;
using StinkyPaintingReplacement;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // One renderer is built per command-line argument, each holding a single material
            // named after that argument, so the names to try come from the command line.
            List<MeshRenderer> renderers = new List<MeshRenderer>();
            foreach (string arg in args)
            {
                MeshRenderer renderer = new GameObject(arg).AddComponent<MeshRenderer>();
                renderer.sharedMaterials = new[] { new Material { name = arg } };
                renderers.Add(renderer);
            }

            // The plugin is added before the loading animation ends, matching the order in which
            // the loader and the game run.
            new GameObject("BepInEx_Manager").AddComponent<StinkyPaintingReplacementBase>();
            new GameObject("LoadingUI").AddComponent<LoadingUI>().LevelAnimationComplete();

            foreach (MeshRenderer renderer in renderers)
            {
                // Only the first slot is read, since each renderer above was given exactly one
                // material.
                Material material = renderer.sharedMaterials[0];
                // A material counts as swapped only if it is the very instance stored in
                // ReplacementMaterials; a material with a matching name that is not that instance
                // still prints as unchanged.
                bool fromBundle = StinkyPaintingReplacementBase.ReplacementMaterials.ContainsValue(material);
                Console.WriteLine($"{renderer.gameObject.name}: {material.name} ({(fromBundle ? "bundle material" : "unchanged")})");
            }
        }
    }
}
