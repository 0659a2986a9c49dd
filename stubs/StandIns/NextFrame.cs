// Shared by the service stand-ins (launch, login, ads, billing, Facebook): runs an answer on the next frame.
using System;
using UnityEngine;

namespace StandIns
{
    /// <summary>
    /// Runs an action once, on the next frame of the engine loop; it is dropped if the scene is
    /// unloaded first.
    /// </summary>
    internal static class NextFrame
    {
        public static void Run(Action action)
        {
            Action<float> tick = null;
            Action unload = null;
            tick = delta =>
            {
                EngineLoop.OnUpdate -= tick;
                EngineLoop.OnUnload -= unload;
                action();
            };
            unload = () =>
            {
                EngineLoop.OnUpdate -= tick;
                EngineLoop.OnUnload -= unload;
            };
            EngineLoop.OnUpdate += tick;
            EngineLoop.OnUnload += unload;
        }
    }
}
