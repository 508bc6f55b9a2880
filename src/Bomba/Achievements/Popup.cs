/*
 * Fills a popup prefab with the achievement's title and an icon texture. The texture is loaded
 * from Images/Achievements by the enum name, such as Gold. The popup destroys itself once the
 * summed dt passes LifeTime, and AchievementCenter polls Dead to move on.
 */
using UnityEngine;

namespace Bomba.Achievements
{
    class Popup : PrefabUnityObject
    {
        /// <summary>
        /// Measured in the same units as the dt passed to Update.
        /// </summary>
        private const float LifeTime = 2500.0f;
        private float _timer;

        public Popup(Achievement ach)
        {
            GameObject icon = _gameObject.transform.FindChild("Icon").gameObject;
            Texture2D texture = (Texture2D)Resources.Load("Images/Achievements/" + ach.Icon);
            icon.renderer.material.mainTexture = texture;

            GameObject title = _gameObject.transform.FindChild("Title").gameObject;
            title.GetComponent<TextMesh>().text = ach.Title;
        }

        public bool Dead { get; private set; }

        public override void Update(float dt)
        {
            // Once dead, the object is never destroyed a second time.
            if (Dead)
                return;

            _timer += dt;
            if (_timer > LifeTime)
            {
                Object.Destroy(_gameObject);
                Dead = true;
            }
        }
    }
}
