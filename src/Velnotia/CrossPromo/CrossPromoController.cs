/*
 * Shows a cross-promotion window once per session. Awake starts downloading a JSON descriptor from
 * DescriptorUrl, and HandleResponse parses it into a CrossPromoDescriptor. If the descriptor is
 * enabled, the icon is downloaded to disk before PromoWindow is activated, tinted with the
 * descriptor colors, and both buttons are wired to open the store page for the app id. The static
 * AdShown flag is shared by all instances: it is set when a download starts and cleared on
 * failure, so a later Awake retries only after an error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.IO;
using SimpleJSON;

namespace Velnotia.CrossPromo {

    public class CrossPromoController : MonoBehaviour {

        /// <summary>
        /// Keys read from the descriptor JSON. The app entry key is KEY_APP_PREFIX plus a platform
        /// suffix, so "App" + "-Android" gives "App-Android".
        /// </summary>
        private const string KEY_ENABLED = "IsEnabled";
        private const string KEY_IOS = "-iOS";
        private const string KEY_ANDROID = "-Android";
        private const string KEY_APP_PREFIX = "App";
        private const string KEY_APP_TITLE = "AppTitle";
        private const string KEY_IMAGE_URL = "IconUrl";
        private const string KEY_ID = "Id";
        private const string KEY_FRAME_COLOR = "FrameColor";
        private const string KEY_NEW_TEXT_COLOR = "NewTextColor";
        private const string KEY_PLAY_BTN_COLOR = "PlayBtnColor";
        private const string KEY_TEXT_BTN_COLOR = "PlayBtnTextColor";

        public string DescriptorUrl;

        public GameObject PromoWindow;
        public Button PlayBtn;
        public Button OkBtn;
        public Image PromoImage;
        public Image FrameImage;
        public Image NewTextImage;
        public Image PlayBtnText;

        /// <summary>
        /// Gates only the informational logs; errors are logged whether or not this is set.
        /// </summary>
        public bool LogOn = true;
        //banner shown, no need to download json again
        public static bool AdShown = false;

        // Banner shown only once, after application start

        private class CrossPromoDescriptor {
            public bool IsEnabled { get; set; }
            public Color FrameColor { get; set; }
            public Color NewTextColor { get; set; }
            public Color PlayBtnColor { get; set; }
            public Color PlayBtnTextColor { get; set; }
            public AppItem App { get; set; }
        }

        private class AppItem {
            public string AppTitle { get; set; }
            public string IconUrl { get; set; }
            public string Id { get; set; }
            public void Print() {
                Debug.Log("Title: " + AppTitle + ", icon url: " + IconUrl + ", id: " + Id);
            }
        }

        // Use this for initialization
        void Awake() {
            // Because the flag is static, only the first instance in a session starts a download,
            // unless an earlier attempt failed and reset it.
            if (!AdShown) {
                StartCoroutine(DownloadJsonDescriptor());
            }
        }

        private IEnumerator DownloadJsonDescriptor() {
            // Set before the request so that another instance waking during the download does not
            // start a second one.
            AdShown = true;
            WWW www = new WWW(DescriptorUrl);
            yield return www;
            if (www.error != null) {
                AdShown = false;
                //ignore on error
                Debug.LogError("CrossPromo: WWW error: " + www.error);
            } else {
                //show banner
                if(LogOn)Debug.Log("CrossPromo: Descriptor downloaded");
                // Waits for all of the response handling, including the icon download.
                yield return StartCoroutine(HandleResponse(www.text));
            }
        }

        private IEnumerator HandleResponse(string responseJson) {
            CrossPromoDescriptor descriptor = ParseResponse(responseJson);
            // When the server disables the promo, AdShown stays true, so no retry happens later in
            // the session.
            if (descriptor.IsEnabled) {
                CoroutineWithData cd = new CoroutineWithData(this, downloadImage(descriptor.App.IconUrl));
                yield return cd.coroutine;
                // The cast works because the last value downloadImage yields is a bool; its first
                // yield is the WWW, which result holds only while the download is running.
                var success = (bool)cd.result;
                if(!success) {
                    Debug.LogError("CrossPromo: Failded to load image");
                    AdShown = false;
                }else {
                    // Both buttons get the same action, so either one opens the store page.
                    UnityAction btnAction = getBtnAction(descriptor.App.Id);
                    PromoWindow.SetActive(true);
                    PlayBtn.onClick.AddListener(btnAction);
                    OkBtn.onClick.AddListener(btnAction);
                    // Reached only after the icon bytes have been written to Utils.GetImagePath().
                    PromoImage.sprite = Utils.GetPromoSprite();
                    //setup colors
                    FrameImage.color = descriptor.FrameColor;
                    NewTextImage.color = descriptor.NewTextColor;
                    PlayBtn.image.color = descriptor.PlayBtnColor;
                    PlayBtnText.color = descriptor.PlayBtnTextColor;
                }
            } else {
                if(LogOn)Debug.Log("CrossPromo: promo window disabled on server");
            }
            yield return null;
        }

        private CrossPromoDescriptor ParseResponse(string json) {
            // The platform suffix is fixed to Android here, so the app entry is always read from
            // "App-Android".
            string platformKey = KEY_ANDROID;

            var result = new CrossPromoDescriptor();
            var node = JSON.Parse(json);
            result.IsEnabled = node[KEY_ENABLED].AsBool;
            string appKey = KEY_APP_PREFIX + platformKey;
            result.App = parseItem(node[appKey]);
            result.FrameColor = Utils.HexStrToColor(node[KEY_FRAME_COLOR]);
            result.NewTextColor = Utils.HexStrToColor(node[KEY_NEW_TEXT_COLOR]);
            result.PlayBtnColor = Utils.HexStrToColor(node[KEY_PLAY_BTN_COLOR]);
            result.PlayBtnTextColor = Utils.HexStrToColor(node[KEY_TEXT_BTN_COLOR]);

            return result;
        }

        private static AppItem parseItem(JSONNode node) {
            return new AppItem {
                AppTitle = node[KEY_APP_TITLE],
                IconUrl = node[KEY_IMAGE_URL],
                Id = node[KEY_ID]
            };
        }

        /// <summary>
        /// Yields the WWW so the caller waits for it, then yields true after writing the bytes to
        /// disk, or false on error; that final yield becomes the result.
        /// </summary>
        private IEnumerator downloadImage(string url) {
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null) {
                Debug.LogError("CrossPromo: WWW error: " + www.error);
                yield return false;
            } else {
                File.WriteAllBytes(Utils.GetImagePath(), www.bytes);
                yield return true;
            }
        }

        private UnityEngine.Events.UnityAction getBtnAction(string id) {
            return () => {
                string prefix = "market://details?id=";
                string uri = prefix + id;
                Application.OpenURL(uri);
            };
        }

        //couroutine with result example
        //http://answers.unity3d.com/questions/24640/how-do-i-return-a-value-from-a-coroutine.html
        private class CoroutineWithData {
            public UnityEngine.Coroutine coroutine { get; private set; }
            public object result;
            private IEnumerator target;
            public CoroutineWithData(MonoBehaviour owner, IEnumerator target) {
                this.target = target;
                this.coroutine = owner.StartCoroutine(Run());
            }

            private IEnumerator Run() {
                // Steps the wrapped enumerator by hand, storing each yielded value and passing it
                // on to Unity, so a yielded WWW is still awaited.
                while (target.MoveNext()) {
                    result = target.Current;
                    yield return result;
                }
            }
        }

    }
}
