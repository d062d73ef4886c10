using game;
using System.Collections.Generic;
using UnityEngine;
namespace game
{
    /// <summary>
    /// Slows workers and heroes inside the zone's bounds while the ground image is hidden, and
    /// releases all of them when it is shown.
    /// </summary>
    public class CSlowEffect : MonoBehaviour
    {
        List<GameObject> slow_units;
        PolygonCollider2D zone;
        SpriteRenderer img;

        // Use this for initialization
        void Start()
        {
            slow_units = new List<GameObject>();
            zone = CommonIncludes.getChildGameObject(this.gameObject, "slow_zone").GetComponent<PolygonCollider2D>();
            img = CommonIncludes.getChildGameObject(this.gameObject, "ground_image").GetComponent<SpriteRenderer>();
        }

        // Update is called once per frame
        void Update()
        {
            // A visible ground image means the effect is off, so every unit still tracked is
            // released at once.
            if (img.enabled)
            {
                // turn off slow effect
                foreach (GameObject go in slow_units)
                {
                    CUnitController.Instance.slowUnit(go, false);
                }
                slow_units.Clear();
            }
            else
            {
                foreach (CWorker go in CUnitController.Instance.workers)
                {
                    var go_pos = go.gameObject.transform.position;
                    // Bounds use 3D containment, so the unit's z is moved to the zone's depth to
                    // compare on x and y only.
                    go_pos.z = zone.bounds.center.z;
                    // apply slow effect
                    if (zone.bounds.Contains(go_pos))
                    {
                        // add to slow list
                        if (!slow_units.Contains(go.gameObject))
                        {
                            slow_units.Add(go.gameObject);
                            CUnitController.Instance.slowUnit(go.gameObject, true);
                        }
                    }
                    else
                    {
                        // remove from slow list
                        if (slow_units.Contains(go.gameObject))
                        {
                            slow_units.Remove(go.gameObject);
                            CUnitController.Instance.slowUnit(go.gameObject, false);
                        }
                    }
                }
                // Heroes share the same slow_units list as workers.
                foreach (CHero go in CUnitController.Instance.heroes)
                {
                    var go_pos = go.gameObject.transform.position;
                    go_pos.z = zone.bounds.center.z;
                    // apply slow effect
                    if (zone.bounds.Contains(go_pos))
                    {
                        // add to slow list
                        if (!slow_units.Contains(go.gameObject))
                        {
                            slow_units.Add(go.gameObject);
                            CUnitController.Instance.slowUnit(go.gameObject, true);
                        }
                    }
                    else
                    {
                        // remove from slow list
                        if (slow_units.Contains(go.gameObject))
                        {
                            slow_units.Remove(go.gameObject);
                            CUnitController.Instance.slowUnit(go.gameObject, false);
                        }
                    }
                }
            }
        }
    }
}
