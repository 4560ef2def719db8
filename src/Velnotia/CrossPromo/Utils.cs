using System.Globalization;
using System.IO;
using UnityEngine;

namespace Velnotia.CrossPromo {

    /// <summary>
    /// Helpers of the promo window: the descriptor's colours and the icon kept on disk.
    /// </summary>
    public static class Utils {

        private const string IMAGE_FILE = "crosspromo_icon.png";

        /// <summary>
        /// "RRGGBB" or "RRGGBBAA", with or without a leading '#'; anything else gives white.
        /// </summary>
        public static Color HexStrToColor(string hex) {
            if (string.IsNullOrEmpty(hex)) {
                return Color.white;
            }
            hex = hex.TrimStart('#');
            uint value;
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)) {
                return Color.white;
            }
            if (hex.Length == 6) {
                value = (value << 8) | 0xFF;
            }
            return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
        }

        public static string GetImagePath() {
            return Path.Combine(Application.persistentDataPath, IMAGE_FILE);
        }

        /// <summary>
        /// The icon saved by the last download, or null when there is none or it is not an image.
        /// </summary>
        public static Sprite GetPromoSprite() {
            if (!File.Exists(GetImagePath())) {
                return null;
            }
            Texture2D texture = new Texture2D(2, 2);
            if (!texture.LoadImage(File.ReadAllBytes(GetImagePath()))) {
                return null;
            }
            texture.name = IMAGE_FILE;
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
