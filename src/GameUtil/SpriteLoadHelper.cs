using System.Collections.Generic;
using UnityEngine;

namespace GameUtil
{
    /// <summary>
    /// Loads UI sprites by atlas folder and name from Resources, and keeps each one found.
    /// </summary>
    public static class SpriteLoadHelper
    {
        private static readonly Dictionary<string, Sprite> mSprites = new Dictionary<string, Sprite>();

        public static void Init()
        {
            mSprites.Clear();
        }

        public static Sprite LoadSprite(string atlas, string spriteName)
        {
            string path = atlas + "/" + spriteName;
            if (!mSprites.TryGetValue(path, out var sprite) || !sprite)
            {
                sprite = Resources.Load<Sprite>(path);
                mSprites[path] = sprite;
            }
            return sprite;
        }
    }
}
