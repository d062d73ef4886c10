/*
 * Shows one sprite from a list on the object's SpriteRenderer. Stepping forward or back, random
 * picks and direct selection all go through SetSpriteByIndex, which checks the index and tracks
 * the current one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace game {
    public class CImageHolder : MonoBehaviour
    {
        public List<Sprite> Sprites = new List<Sprite>();
        private SpriteRenderer spriteRenderer;
        private int curentIndex = 0;

        void OnEnable()
        {
            spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            if (!spriteRenderer)
            {
                // Removes only this component, not the game object, when there is no renderer to
                // drive.
                Destroy(this);
            }
            if (spriteRenderer && Sprites.Count>0)
            {
                spriteRenderer.sprite = Sprites[curentIndex];
            }
        }

        public bool SetSpriteByIndex(int index)
        {
            if (index < 0 || index >= Sprites.Count)
                return false;
        
            // Choosing the current index returns true without reassigning the sprite.
            if(index==curentIndex)
                return true;
            
            spriteRenderer.sprite = Sprites[index] ;
            curentIndex = index;
            return true;     
        }

        public void NextSprite()
        {
            // Wraps forward, for example from index 3 to 0 when there are 4 sprites.
            SetSpriteByIndex((curentIndex+1)% Sprites.Count);
        }

        public void PrivSprite()
        {
            // Does not wrap backward: from index 0 it asks for -1, which is rejected and leaves
            // the sprite unchanged.
            SetSpriteByIndex(curentIndex - 1);
        }

        public int getCount()
        {
            return Sprites.Count;
        }

        public void SetSprite(int index)
        {
            SetSpriteByIndex(index);
        }

        public void RandomSprite()
        {
             // The integer form of Random.Range excludes its upper bound, so the pick is always a
             // valid index when the list is not empty.
             int index = Random.Range(0, Sprites.Count);
            SetSpriteByIndex(index);
        }
    }
}
