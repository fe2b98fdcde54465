/*
 * Holds one effect pool per Item and spawns effects from those pools, indexing items by the
 * numeric value of a Particle enum, so the order of the items array must match that enum. In the
 * Init game state it registers itself as GameManager.effect and initialises every pool.
 */
using UnityEngine;
using static Dalsaza.SpecialData;
using Dalsaza.Tool.ObjectPool;

public class EffectManager : StateBase
{
    [System.Serializable]
    public class Item
    {
        public string name;
        public ObjectPool<EffectController> pool;

        public void Init()
        {
            pool.Init();
        }
    }

    public Item[] items;

    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        if (_state == GameManager.State.Init)
        {
            Init();
        }
    }
    public void Init()
    {
        GameManager.effect = this;
        for (int i = 0; i < items.Length ; ++i)
        {
            items[i].Init();
        }
    }
    public void Show( Particle _type , Vector2 _pos)
    {
        // A Particle value at or beyond items.Length throws IndexOutOfRangeException.
        items[(int) _type].pool.EmptyObject.Show(_pos);
    }

    public void ShowAnimator(Particle _type, Vector3 _pos, string _value ,float _scale = 1)
    {
        items[(int)_type].pool.EmptyObject.ShowAnimator(_pos, _value , _scale);
    }
}
