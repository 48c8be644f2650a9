/*
 * Loads replacement materials from an asset bundle next to the plugin assembly into a name-keyed
 * table, then installs the Harmony patches. When the loading UI finishes its level animation, the
 * postfix walks renderers in the active scene and swaps any material whose name matches a loaded
 * one. Materials load before patching in Awake, and if the bundle fails the table stays empty and
 * the postfix replaces nothing.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

namespace StinkyPaintingReplacement
{
    [BepInPlugin(modUID, modName, modVersion)]
    public class StinkyPaintingReplacementBase : BaseUnityPlugin
    {
        internal ManualLogSource logger;
        public static StinkyPaintingReplacementBase Instance { get; private set; }

        /// <summary>
        /// Names match ignoring case, so a scene material "Painting01" finds a bundle material
        /// named "painting01".
        /// </summary>
        public static Dictionary<string, Material> ReplacementMaterials = new Dictionary<string, Material>(System.StringComparer.OrdinalIgnoreCase);

        private void Awake()
        {
            Instance = this;
            logger = base.Logger;
            logger.LogInfo("Loading Stinky Painting Replacement mod...");

            // Keeps this plugin object alive across scene loads.
            DontDestroyOnLoad(gameObject);

            LoadMaterials();
            ApplyPatches();
            logger.LogInfo("Successfully loaded assets for Stinky Painting Replacement mod!");
        }

        private void ApplyPatches()
        {
            harmony.PatchAll(Assembly.GetExecutingAssembly());
        }


        void LoadMaterials()
        {
            // This is the path of the bundle file named stinky_paintings, not a folder.
            string assetDir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "stinky_paintings");
            AssetBundle MaterialAssetBundle = AssetBundle.LoadFromFile(assetDir);
            // A missing or unreadable bundle file gives null here.
            if (MaterialAssetBundle == null)
            {
                logger.LogError("Failed to load Material AssetBundle!");
                return;
            }

            Material[] materials = MaterialAssetBundle.LoadAllAssets<Material>();
            foreach (var material in materials)
            {
                // Indexer assignment, so a repeated material name overwrites the earlier entry
                // instead of throwing as Add would.
                ReplacementMaterials[material.name] = material;
            }
            logger.LogInfo($"Loaded {ReplacementMaterials.Count} materials.");
        }

        /// <summary>
        /// The Harmony instance is identified by the same id as the plugin.
        /// </summary>
        private readonly Harmony harmony = new Harmony(modUID);

        private const string modUID = "JaldeNix.PaintingReplacement";
        private const string modName = "Painting Replacement";
        private const string modVersion = "1.0.0";

        [HarmonyPatch(typeof(LoadingUI), "LevelAnimationComplete")]
        public class LoadingUI_LevelAnimationComplete_Patch
        {
            [HarmonyPostfix]
            static void Postfix()
            {
                Instance.logger.LogInfo("Start Postfix");

                // Step 1: Collect all root GameObjects in the current scene
                List<GameObject> rootObjects = new List<GameObject>();
                // Only the active scene is scanned; objects in other loaded scenes are left alone.
                Scene currentScene = SceneManager.GetActiveScene();
                currentScene.GetRootGameObjects(rootObjects);

                // Step 2: Search for renderers under these root objects
                foreach (var rootObject in rootObjects)
                {
                    // With no argument this skips inactive children, so renderers disabled at this
                    // moment keep their materials.
                    MeshRenderer[] renderers = rootObject.GetComponentsInChildren<MeshRenderer>();
                    foreach (MeshRenderer renderer in renderers)
                    {
                        // sharedMaterials returns an array copy, so the swaps below only take
                        // effect once it is assigned back.
                        Material[] materials = renderer.sharedMaterials;
                        for (int i = 0; i < materials.Length; i++)
                        {
                            Material mat = materials[i];
                            if (mat != null && StinkyPaintingReplacementBase.ReplacementMaterials.ContainsKey(mat.name))
                            {
                                materials[i] = StinkyPaintingReplacementBase.ReplacementMaterials[mat.name];
                            }
                        }
                        // Runs for every renderer, even when no slot changed.
                        renderer.sharedMaterials = materials;
                    }
                }
            }
        }
    }
}
