/*
 * Slows workers and heroes that stand inside a child zone while the zone's ground image is hidden,
 * and releases them when they leave or when the image shows again. slow_units remembers who is
 * slowed, so slowUnit is called once on entry and once on exit rather than every frame.
 */
using game;
using System.Collections.Generic;
using UnityEngine;
namespace game
{
    public class CSlowEffect : MonoBehaviour
    {
        /// <summary>
        /// Units currently slowed by this zone; it is the only record used to undo the effect.
        /// </summary>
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
            // An enabled ground image switches the zone off: every slowed unit is released and the
            // list is emptied.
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
                foreach (CWorker worker in CUnitController.Instance.workers)
                {
                    // The test uses the collider's axis-aligned bounds, not its polygon outline,
                    // so points inside the box but outside the polygon still count.
                    var worker_pos = worker.gameObject.transform.position;
                    // The z is set to the zone's centre so only x and y decide the test.
                    worker_pos.z = zone.bounds.center.z;
                    // apply slow effect
                    if (zone.bounds.Contains(worker_pos))
                    {
                        // add to slow list
                        if (!slow_units.Contains(worker.gameObject))
                        {
                            slow_units.Add(worker.gameObject);
                            CUnitController.Instance.slowUnit(worker.gameObject, true);
                        }
                    }
                    else
                    {
                        // remove from slow list
                        if (slow_units.Contains(worker.gameObject))
                        {
                            slow_units.Remove(worker.gameObject);
                            CUnitController.Instance.slowUnit(worker.gameObject, false);
                        }
                    }
                }
                // Heroes go through the same enter and leave checks as workers and share
                // slow_units with them.
                foreach (CHero hero in CUnitController.Instance.heroes)
                {
                    var hero_pos = hero.gameObject.transform.position;
                    hero_pos.z = zone.bounds.center.z;
                    // apply slow effect
                    if (zone.bounds.Contains(hero_pos))
                    {
                        // add to slow list
                        if (!slow_units.Contains(hero.gameObject))
                        {
                            slow_units.Add(hero.gameObject);
                            CUnitController.Instance.slowUnit(hero.gameObject, true);
                        }
                    }
                    else
                    {
                        // remove from slow list
                        if (slow_units.Contains(hero.gameObject))
                        {
                            slow_units.Remove(hero.gameObject);
                            CUnitController.Instance.slowUnit(hero.gameObject, false);
                        }
                    }
                }
            }
        }
    }
}
