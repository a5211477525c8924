/*
 * Runs in edit mode and play mode on a SpriteRenderer. It gives the renderer a material built from
 * a named sliced-sprite shader and, every frame, writes into that material the sprite's outer and
 * inner (border) rectangles in texture UV space plus the object's local scale. The d_material
 * getter creates the material on first use and caches it; the context-menu command assigns a new
 * material and clears the cache, so the next Update builds another one and uses that.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof (SpriteRenderer))]
public class SlicedShaderProvide : MonoBehaviour {

    private Material _d_material;
    private SpriteRenderer _d_SpreiteRender;


    #region Editor Method
    [ContextMenu("Create Single Material")]
    void CreateSingleMaterial()
    {
		d_Spriterender.sharedMaterial = new Material (Shader.Find ("veldeTro/Sprites-Sliced"));
        _d_material = null;
    }
    #endregion

    #region GameFramework
	void Update () {
        d_SetShaderData();
	}
    #endregion

    #region Private Property
    private Material d_material
    {
        get
        {
            // With no SpriteRenderer the cache is cleared and null returned; d_SetShaderData
            // checks the renderer first, so it never reaches this null.
            if(d_Spriterender == null)
            {
                _d_material = null;
                return null;
            }
            if(_d_material == null)
            {
				d_Spriterender.sharedMaterial = new Material (Shader.Find ("veldeTro/Sprites-Sliced"));
                _d_material = d_Spriterender.sharedMaterial;
            }
            return _d_material;
        }
    }

    private SpriteRenderer d_Spriterender
    {
        get
        {
            if(_d_SpreiteRender ==null)
            {
                _d_SpreiteRender = this.GetComponent<SpriteRenderer>();
            }
            return _d_SpreiteRender;
        }
    }
    #endregion

    #region Private Method
    private void d_SetShaderData()
    {
        if(d_Spriterender == null || d_Spriterender.sprite == null)
        {
            return;
        }
        // Outer edges are pixel positions divided by texture size; a rect from x 64 to 128 on a
        // 256-wide texture gives _ll 0.25 and _rl 0.5.
        float outerLeft = d_Spriterender.sprite.textureRect.xMin / d_Spriterender.sprite.texture.width;
        d_material.SetFloat("_ll", outerLeft);
        float outerRight = d_Spriterender.sprite.textureRect.xMax / d_Spriterender.sprite.texture.width;
        d_material.SetFloat("_rl", outerRight);
        float outerTop = d_Spriterender.sprite.textureRect.yMax / d_Spriterender.sprite.texture.height;
        d_material.SetFloat("_tl", outerTop);
        float outerBottom = d_Spriterender.sprite.textureRect.yMin / d_Spriterender.sprite.texture.height;
        d_material.SetFloat("_bl", outerBottom);

        // Sprite.border holds left, bottom, right and top in pixels, and each inner edge moves
        // inward by its border: with xMin 64 and border.x 16 on a 256-wide texture, _l is 80 / 256
        // = 0.3125.
        float innerLeft = ((d_Spriterender.sprite.textureRect.xMin + d_Spriterender.sprite.border.x) / d_Spriterender.sprite.texture.width);
        d_material.SetFloat("_l", innerLeft);
        float innerRight = ((d_Spriterender.sprite.textureRect.xMax - d_Spriterender.sprite.border.z) / d_Spriterender.sprite.texture.width);
        d_material.SetFloat("_r", innerRight);
        float innerTop = ((d_Spriterender.sprite.textureRect.yMax - d_Spriterender.sprite.border.w) / d_Spriterender.sprite.texture.height);
        d_material.SetFloat("_t", innerTop);
        float innerBottom = ((d_Spriterender.sprite.textureRect.yMin + d_Spriterender.sprite.border.y) / d_Spriterender.sprite.texture.height);
        d_material.SetFloat("_b", innerBottom);
        // Local scale is used, so scaling inherited from parents is not included.
        d_material.SetFloat("_sx", this.transform.localScale.x);
        d_material.SetFloat("_sy", this.transform.localScale.y);
    }
    #endregion
}
