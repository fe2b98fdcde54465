/*
 * Pooled visual effect that appears at a position, either playing its particle system or setting a
 * text label and scale, and then hides itself when its timer runs out. GetState returns whether
 * the object is active. FixedUpdate counts timeLeft down by the fixed step and deactivates the
 * object once the value drops below zero.
 */
using UnityEngine;
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;

public class EffectController : MonoBehaviour , ObjectPoolInterface
{
    public float time = 3;
    public ParticleSystem particle;
    public bool isTxt3D;
    public RTLTextMeshPro txt;
    public RTLTextMeshPro3D txt3D;
    public Animator animator;
    float timeLeft;
    public bool GetState()
    {
       return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show( Vector2 _pos)
    {
        gameObject.SetActive(true);
        particle.Play(true);
        transform.position = _pos;
        // timeLeft holds the remaining seconds. With time = 3 the effect hides about 3 seconds of
        // fixed steps later.
        timeLeft = time;
    }
    /// <summary>
    /// This path does not play the particle system. It sets the text on txt3D or txt, chosen by
    /// isTxt3D, and applies the same scale on all three axes.
    /// </summary>
    public void ShowAnimator(Vector3 _pos, string _value , float _scale = 1)
    {
        gameObject.SetActive(true);
        transform.position = _pos;
        timeLeft = time;
        if (isTxt3D)
        {
            txt3D.text = _value;
        } else
        {
            txt.text = _value;
        }

        transform.localScale = new Vector3(_scale , _scale , _scale);
    }
    private void FixedUpdate()
    {
        timeLeft -= Time.fixedDeltaTime;
        if (timeLeft < 0) Hide();
    }
}
