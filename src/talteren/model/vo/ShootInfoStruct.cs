/*
 * Value type pairing a Vector2 direction with a float named v.
 */
using UnityEngine;

namespace talteren.model.vo
{
    public struct ShootInfoStruct
    {
        public Vector2 direct;
        public float v;
    }
}
