// Stand-in for HOTween's Tweener: moves named fields or properties (float, Vector3, Color) of its target.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener : ABSTweenComponent
    {
        class Prop
        {
            public FieldInfo field;
            public PropertyInfo property;
            public object start;
            public object end;
        }

        readonly object target;
        readonly float duration;
        readonly TweenParms parms;
        readonly List<Prop> props = new List<Prop>();
        float elapsed;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
            timeScale = parms.timeScale;
            foreach (KeyValuePair<string, object> pair in parms.props)
                props.Add(MakeProp(pair.Key, pair.Value));
        }

        Prop MakeProp(string name, object endValue)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            Prop prop = new Prop();
            for (Type type = target.GetType(); type != null && prop.field == null && prop.property == null; type = type.BaseType)
            {
                prop.field = type.GetField(name, flags | BindingFlags.DeclaredOnly);
                prop.property = type.GetProperty(name, flags | BindingFlags.DeclaredOnly);
            }
            if (prop.field == null && prop.property == null)
                throw new ArgumentException("HOTween: " + target.GetType().Name + " has no field or property " + name);
            Type valueType = prop.field != null ? prop.field.FieldType : prop.property.PropertyType;
            prop.start = prop.field != null ? prop.field.GetValue(target) : prop.property.GetValue(target);
            prop.end = valueType == typeof(float) ? Convert.ToSingle(endValue) : endValue;
            return prop;
        }

        internal bool Step(float deltaTime)
        {
            if (killed)
                return true;
            UnityEngine.Object unityTarget = target as UnityEngine.Object;
            if (target is UnityEngine.Object && unityTarget == null)
                return true;

            elapsed += deltaTime * timeScale;
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            float e = Ease(parms.easeType, t);
            foreach (Prop prop in props)
            {
                object value = Lerp(prop.start, prop.end, e);
                if (prop.field != null)
                    prop.field.SetValue(target, value);
                else
                    prop.property.SetValue(target, value);
            }
            if (t < 1f)
                return false;

            killed = true;
            if (parms.onComplete != null)
                parms.onComplete();
            if (parms.onCompleteWParms != null)
                parms.onCompleteWParms(new TweenEvent(parms.onCompleteParms));
            return true;
        }

        static object Lerp(object a, object b, float t)
        {
            if (a is Vector3)
            {
                Vector3 va = (Vector3)a;
                return va + ((Vector3)b - va) * t;
            }
            if (a is Color)
            {
                Color ca = (Color)a;
                Color cb = (Color)b;
                return new Color(ca.r + (cb.r - ca.r) * t, ca.g + (cb.g - ca.g) * t, ca.b + (cb.b - ca.b) * t, ca.a + (cb.a - ca.a) * t);
            }
            // Anything that is not a Vector3 or Color is unboxed as a float here, so tweening an
            // int, Vector2 or Quaternion member throws InvalidCastException in this stub, unlike
            // HOTween, which has plug-ins for those types.
            float fa = (float)a;
            return fa + ((float)b - fa) * t;
        }

        static float Ease(EaseType easeType, float t)
        {
            switch (easeType)
            {
                case EaseType.Linear:
                    return t;
                case EaseType.EaseOutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case EaseType.EaseInOutSine:
                    return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case EaseType.EaseOutExpo:
                    return t >= 1f ? 1f : (float)(1 - Math.Pow(2, -10 * t));
                default:
                    return 1f - (float)Math.Pow(1 - t, 4);
            }
        }
    }
}
