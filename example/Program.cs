// Does the mod loader's part: loads the plug-in, adds it to a game object (which runs its Awake) and prints its config file.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using UnityEngine;

// An optional first argument sets the config folder; it must come before the plug-in's constructor
// reads it.
if (args.Length > 0)
    Paths.ConfigPath = args[0];
var assembly = Assembly.Load("SlayerSkills");
var plugin = assembly.GetTypes().First(t => t.GetCustomAttribute<BepInPlugin>() != null);
new GameObject("BepInEx_Manager").AddComponent(plugin);
Console.Write(File.ReadAllText(Path.Combine(Paths.ConfigPath, plugin.GetCustomAttribute<BepInPlugin>().GUID + ".cfg")));
