/*
 * Scrolls a detail texture slowly across this sprite. Awake gives the renderer its own material
 * copy and sets the tiling, and Update then advances the offset each frame.
 */
using UnityEngine;

public class CDark : MonoBehaviour
{

    public Vector2 curentOffset;

    private Material FlapMaterial;

    private void Awake()
    {
        SpriteRenderer DoorShadow = gameObject.GetComponent<SpriteRenderer>();
        // The material is copied so the changing offset stays on this renderer and does not reach
        // others that share the material.
        DoorShadow.material = new Material(DoorShadow.material);
        FlapMaterial = DoorShadow.material;
        curentOffset = new Vector2();
        FlapMaterial.SetTextureScale("_DetailAlbedoMap", new Vector2(30, 40));
    }

    // Update is called once per frame
    void Update()
    {
        curentOffset += new Vector2(0.003f, 0.0005f) * Time.deltaTime;
        FlapMaterial.SetTextureOffset("_DetailAlbedoMap", curentOffset);
    }
}
