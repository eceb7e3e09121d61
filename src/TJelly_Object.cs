/*
 * Gives an object a bouncy physics material from its inspector values and, on each collision, pops
 * it up in size and lets iTween bounce it back while a sound plays.
 */
using System;

using UnityEngine;

public class TJelly_Object : MonoBehaviour
{
    [SeparatorAttribute("果凍物件")]
    [Tooltip("摩擦力")]
    [Range(0, 20)]
    public float Friction;
    [Tooltip("彈力")]
    [Range(0f, 2f)]
    public float Bounciness = 1;
    [Tooltip("放大率")]
    [Range(1, 1.25f)]
    public float Scale_Rate = 1.25f;

    Vector3 FDefault_LocalScale;

    public AudioClip Jelly_AudioClip;

    // Start is called before the first frame update
    void Start()
    {
        FDefault_LocalScale = transform.localScale;

        //設定彈性係數
        var _polygon_collider = GetComponent<PolygonCollider2D>();
        if(_polygon_collider == null)
        { 
            _polygon_collider = gameObject.AddComponent<PolygonCollider2D>();
        }
        // Changing sharedMaterial alters the material asset itself, so other colliders using the
        // same material get these values too.
        if (_polygon_collider.sharedMaterial == null)
        {
            _polygon_collider.sharedMaterial = new PhysicsMaterial2D();
        }
        _polygon_collider.sharedMaterial.bounciness = Bounciness;
        _polygon_collider.sharedMaterial.friction = Friction;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // With Scale_Rate 1.25 the object jumps to 125% and eases back to its start scale over 0.5
        // s.
        transform.localScale = FDefault_LocalScale * Scale_Rate;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", FDefault_LocalScale, "easeType", "easeOutBounce", "loopType", "none", "time", 0.5f));
        THelper.PlaySound(Jelly_AudioClip);
    }
}
