/*
 * Stand-in for XNA Framework 3.1: EffectParameter. It keeps the last value set (arrays are
 * copied) and gives it back through the GetValue methods; no shader reads it. A placeholder
 * effect declares no sizes, so a parameter that holds no value yet reports
 * UndeclaredArrayLength elements (odd, as a blur kernel's sample count must be), one holding
 * an array reports its length and one holding a single value reports none.
 */
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A named value passed to an effect.
    /// </summary>
    public class EffectParameter
    {
        /// <summary>
        /// Element count reported before any value is set.
        /// </summary>
        internal const int UndeclaredArrayLength = 15;

        private string name;
        private object value;

        internal EffectParameter(string name)
        {
            this.name = name;
        }

        internal EffectParameter(EffectParameter cloneSource)
        {
            name = cloneSource.name;
            Array array = cloneSource.value as Array;
            if (array != null)
                value = array.Clone();
            else
                value = cloneSource.value;
        }

        /// <summary>
        /// The parameter's name.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The elements of an array parameter.
        /// </summary>
        public EffectParameterCollection Elements
        {
            get
            {
                int count = 0;
                if (value == null)
                    count = UndeclaredArrayLength;
                else if (value is Array)
                    count = ((Array)value).Length;
                EffectParameterCollection elements = new EffectParameterCollection(false);
                for (int i = 0; i < count; i++)
                    elements.Add(new EffectParameter(name + "[" + i + "]"));
                return elements;
            }
        }

        /// <summary>Sets a bool value.</summary>
        public void SetValue(bool value)
        {
            this.value = value;
        }

        /// <summary>Sets an int value.</summary>
        public void SetValue(int value)
        {
            this.value = value;
        }

        /// <summary>Sets a float value.</summary>
        public void SetValue(float value)
        {
            this.value = value;
        }

        /// <summary>Sets a float array.</summary>
        public void SetValue(float[] value)
        {
            this.value = value.Clone();
        }

        /// <summary>Sets a Vector2 value.</summary>
        public void SetValue(Vector2 value)
        {
            this.value = value;
        }

        /// <summary>Sets a Vector2 array.</summary>
        public void SetValue(Vector2[] value)
        {
            this.value = value.Clone();
        }

        /// <summary>Sets a Vector3 value.</summary>
        public void SetValue(Vector3 value)
        {
            this.value = value;
        }

        /// <summary>Sets a Vector4 value.</summary>
        public void SetValue(Vector4 value)
        {
            this.value = value;
        }

        /// <summary>Sets a Vector4 array.</summary>
        public void SetValue(Vector4[] value)
        {
            this.value = value.Clone();
        }

        /// <summary>Sets a Matrix value.</summary>
        public void SetValue(Matrix value)
        {
            this.value = value;
        }

        /// <summary>Sets a Matrix array.</summary>
        public void SetValue(Matrix[] value)
        {
            this.value = value.Clone();
        }

        /// <summary>Sets a texture (null unbinds it).</summary>
        public void SetValue(Texture value)
        {
            this.value = value;
        }

        private T Get<T>()
        {
            if (value == null)
                return default(T);
            return (T)value;
        }

        private T[] GetArray<T>(int count)
        {
            T[] result = new T[count];
            T[] stored = Get<T[]>();
            if (stored != null)
                Array.Copy(stored, result, Math.Min(count, stored.Length));
            return result;
        }

        /// <summary>Gets the bool value.</summary>
        public bool GetValueBoolean()
        {
            return Get<bool>();
        }

        /// <summary>Gets the first count Vector4s of the array.</summary>
        public Vector4[] GetValueVector4Array(int count)
        {
            return GetArray<Vector4>(count);
        }

        /// <summary>Gets the Matrix value.</summary>
        public Matrix GetValueMatrix()
        {
            return Get<Matrix>();
        }

        /// <summary>Gets the first count Matrices of the array.</summary>
        public Matrix[] GetValueMatrixArray(int count)
        {
            return GetArray<Matrix>(count);
        }

        /// <summary>Gets the texture as a Texture2D.</summary>
        public Texture2D GetValueTexture2D()
        {
            return Get<Texture2D>();
        }
    }
}
