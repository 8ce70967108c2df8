// The host's scenes, made in code from the project's own components with the references a scene would hold.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using static Example.Wire;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Every input actions asset handed to the scripts: the host's input goes to each.</summary>
        public static readonly List<InputActionAsset> Assets = new List<InputActionAsset>();

        public static void Register()
        {
            Assets.Clear();
            SceneManager.Register(0, "Intro", Intro);
            SceneManager.Register(1, "Menu", Menu);
            SceneManager.Register(2, "Game", Game);
        }

        /// <summary>A fresh copy of the project's input actions, as each PlayerInput gets its own.</summary>
        public static InputActionAsset Actions()
        {
            var asset = InputActionAsset.FromJson(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "InputActions.inputactions")));
            Assets.Add(asset);
            return asset;
        }

        private static void Intro()
        {
            Obj("Intro").Add<Intro>();
            Obj("Logo").Add<Logo>();
        }
    }
}
