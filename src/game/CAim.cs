/*
 * Lets the player choose a cannon target. Each aim adds itself to the static LevelAims list in
 * Start. CCannon.Aim asks every aim to show its fire button, and the clicked aim's FireToMe hides
 * all the buttons and tells the stored cannon to fire at its object. Awake clears the statics
 * before any Start in the scene runs, so the list holds only this scene's aims.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace game
{
    public class CAim : MonoBehaviour
    {
        public static List<CAim> LevelAims;
        private CUniversalObject baseObject;
        private Image fireButton;
        private static CCannon cannon;
        private Collider2D collider;

        // Use this for initialization
        void Awake()
        {
            LevelAims = null;
            cannon = null;
        }

        void Start()
        {
            if (null == LevelAims)
                LevelAims = new List<CAim>();
            LevelAims.Add(this);

            baseObject = transform.GetComponentInParent<CUniversalObject>();
            fireButton = GetComponentInChildren<Image>();
            collider = this.baseObject.GetComponent<Collider2D>();
            fireButton.enabled = false;
        }

        public int ShowFireButton(CCannon _cannon)
        {
            // The method returns 1 only when the object has a current stage whose weather equals
            // the cannon's weather, and the cannon sums these returns. While the button shows, the
            // object's own collider is off.
            if (baseObject.config.getCurrentStage() == null)
                return 0;
            cannon = _cannon;
            E_WEATHER_STATES weather = baseObject.config.getCurrentStage().weather;
            if (weather != _cannon.weather)
                return 0;

            fireButton.enabled = true;
            collider.enabled = false;
            return 1;
        }

        public void FireToMe()
        {
            // Every aim is reset, not just this one, because the cannon may have offered several
            // buttons at once.
            foreach (var aim in LevelAims)
            {
                aim.fireButton.enabled = false;
                aim.collider.enabled = true;
            }
            cannon.FireTo(baseObject);
            Debug.Log("!!");
        }



    }
}
