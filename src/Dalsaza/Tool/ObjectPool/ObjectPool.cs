/*
 * Keeps a fixed array of instances cloned from a prefab, plus a growing list of extra clones.
 * EmptyObject returns the first item whose GetState is false, checking the fixed items before the
 * extras. When none is free it clones a new extra. Items must implement ObjectPoolInterface for
 * GetState and Hide.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalsaza.Tool.ObjectPool
{
    [System.Serializable]
    public class ObjectPool<T> where T : MonoBehaviour, ObjectPoolInterface
    {
        public Transform parent;
        public T prefab;
        public T[] Items;
        public int lengthItems;
        public List<T> extraItem = new List<T>();
        int lengthExtraItem = 0;
        /// <summary>
        /// Clones _count copies under _parent, named the prefab name plus the index, so count 3 of
        /// "Coin" gives Coin0, Coin1 and Coin2.
        /// </summary>
        public ObjectPool(T _item, Transform _parent, int _count)
        {
            Items = new T[_count];
            lengthItems = _count;
            prefab = _item;
            parent = _parent;
            for (int i = 0; i < lengthItems; i++)
            {
                Items[i] = Object.Instantiate(prefab, parent);
                Items[i].name = prefab.name + i;
            }
        }

        public ObjectPool(int _count)
        {
            Items = new T[_count];
            lengthItems = _count;
            for (int i = 0; i < lengthItems; i++)
            {
                Items[i] = Object.Instantiate(prefab, parent);
                Items[i].name = prefab.name + i;
            }
        }
        int i = 0;
        public T EmptyObject
        {
            get
            {
                for (i = 0; i < lengthItems; i++)
                {
                    if (!Items[i].GetState())
                    {
                        return Items[i];
                    }
                }
                for (i = 0; i < lengthExtraItem; i++)
                {
                    if (!extraItem[i].GetState())
                    {
                        return extraItem[i];
                    }
                }

                // Extras are added under parent but keep the default clone name. They stay in the
                // pool until DestoryAll.
                T newItem = Object.Instantiate(prefab, parent);
                lengthExtraItem++;
                extraItem.Add(newItem);
                return newItem;
            }
        }
        /// <summary>
        /// Destroys the pooled GameObjects and forgets the extras; Init builds the fixed items again.
        /// </summary>
        internal void DestoryAll()
        {
            for (i = 0; i < lengthItems; i++)
            {
                Object.Destroy(Items[i].gameObject);
            }
            for (i = 0; i < lengthExtraItem; i++)
            {
                Object.Destroy(extraItem[i].gameObject);
            }
            extraItem.Clear();
            lengthExtraItem = 0;
        }

        /// <summary>
        /// Calls Hide on every fixed and extra item. This only hides them and does not destroy
        /// them.
        /// </summary>
        public void HideAll()
        {
            for (i = Items.Length - 1; i > -1; i--)
            {
                Items[i].Hide();
            }
            for (i = extraItem.Count - 1; i > -1; i--)
            {
                extraItem[i].Hide();
            }
        }

        internal void Init()
        {
            // The prefab is hidden first, so each clone copies a hidden prefab.
            prefab.Hide();
            Items = new T[lengthItems];
            for (int i = 0; i < lengthItems; i++)
            {
                Items[i] = Object.Instantiate(prefab, parent);
                Items[i].name = prefab.name + i;
            }
            prefab.Hide();
        }
    }
}
