/*
 * Holds a rectangle as four Number values, each clamped between the matching field of a minimum
 * and a maximum System.Drawing.Rectangle kept alongside them. FromRectangle and ToRectangle
 * convert to and from Rectangle, the public constructors all clamp through EnsureValidRange, and
 * Clone gives a memberwise copy. Equality and hashing cover the bounds and the four values,
 * ordering only X, Y, Width and Height in that order.
 */
using System;

using Rect = System.Drawing.Rectangle;

// ReSharper disable ArrangeStaticMemberQualifier
// ReSharper disable ImpureMethodCallOnReadonlyValueField

namespace DraroTorRaceCon.DDUXEditor.Model.Types
{
    public class RectangleType : ICloneable, IEquatable<RectangleType>, IComparable, IComparable<RectangleType>
    {
        /// <inheritdoc />
        public object Clone()
        {
            // A shallow copy is a full copy because every member is a struct.
            return (RectangleType)this.MemberwiseClone();
        }

        /// <inheritdoc />
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            if (ReferenceEquals(this, obj))
            {
                return 0;
            }

            if (!(obj is RectangleType))
            {
                throw new ArgumentException("Object must be of type RectangleType");
            }

            return CompareTo((RectangleType)obj);
        }

        /// <inheritdoc />
        public int CompareTo(RectangleType other)
        {
            if (other == null)
            {
                return 1;
            }

            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            // Fields compare by Number value in turn: (0,5,…) against (0,7,…) ties on X and
            // returns negative on Y.
            var result = X.CompareTo(other.X);
            if (result != 0)
            {
                return result;
            }

            result = Y.CompareTo(other.Y);
            if (result != 0)
            {
                return result;
            }

            result = Width.CompareTo(other.Width);
            if (result != 0)
            {
                return result;
            }

            return Height.CompareTo(other.Height);
        }

        /// <inheritdoc />
        public bool Equals(RectangleType other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Unlike CompareTo, the bounds take part, so the same coordinates under different
            // bounds compare as 0 yet are unequal; Number.Equals ignores IsValid.
            return Minimum.Equals(other.Minimum) && Maximum.Equals(other.Maximum) && X.Equals(other.X) && Y.Equals(other.Y) && Width.Equals(other.Width) && Height.Equals(other.Height);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            return ReferenceEquals(this, obj) || (obj.GetType() == this.GetType()) && Equals((RectangleType)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Minimum.GetHashCode();
                hashCode = (hashCode * 397) ^ Maximum.GetHashCode();
                hashCode = (hashCode * 397) ^ X.GetHashCode();
                hashCode = (hashCode * 397) ^ Y.GetHashCode();
                hashCode = (hashCode * 397) ^ Width.GetHashCode();
                hashCode = (hashCode * 397) ^ Height.GetHashCode();
                return hashCode;
            }
        }


        public Rect Minimum { get; }
        public Rect Maximum { get; }
        public Number X { get; }
        public Number Y { get; }
        public Number Width { get; }
        public Number Height { get; }

        public static RectangleType FromRectangle(Rect value, Rect minBounds, Rect maxBounds)
        {
            return new RectangleType(value, minBounds, maxBounds);
        }

        public static RectangleType FromRectangle(Rect value)
        {
            // The minimum is all zeros and the maximum 0xFFFF everywhere, so every field is
            // clamped to the full ushort range 0 to 65535.
            return FromRectangle(value, Rect.Empty, new Rect(0xFFFF, 0xFFFF, 0xFFFF, 0xFFFF));
        }

        public Rect ToRectangle()
        {
            return new Rect(X.Value, Y.Value, Width.Value, Height.Value);
        }

        private static Number EnsureValidRange(Number value, int min, int max)
        {
            return EnsureValidRange(value.Value, min, max);
        }

        private static Number EnsureValidRange(int value, int min, int max)
        {
            // Takes the smaller of max and value, then the larger of min and that: 70000 with
            // bounds 0 and 65535 gives 65535, -5 gives 0, and if min exceeds max, min wins. Bounds
            // must lie in 0 to 65535 since the result is cast to ushort, and the flag is always
            // set valid.
            return new Number((ushort)Math.Max(min, Math.Min(max, value)), true);
        }


        /// <summary>
        /// Leaves both bounds empty and each Number at its default, whose IsValid is false.
        /// </summary>
        public RectangleType() { }

        /// <summary>
        /// Represents a element safe Rectangle.
        /// </summary>
        /// <param name="x">Rectangle x-value</param>
        /// <param name="y">Rectangle y-value</param>
        /// <param name="width">Rectangle width</param>
        /// <param name="height">Rectangle height</param>
        /// <param name="rectMinBounds">The rectangle minimum bounds.</param>
        /// <param name="rectMaxBounds">The rectangle maximum bounds.</param>
        public RectangleType(Number x, Number y, Number width, Number height, Rect rectMinBounds, Rect rectMaxBounds)
        {
            Minimum = rectMinBounds;
            Maximum = rectMaxBounds;
            // Clamping reads only x.Value, so an invalid input comes out valid.
            X = EnsureValidRange(x, Minimum.X, Maximum.X);
            Y = EnsureValidRange(y, Minimum.Y, Maximum.Y);
            Width = EnsureValidRange(width, Minimum.Width, Maximum.Width);
            Height = EnsureValidRange(height, Minimum.Height, Maximum.Height);
        }

        /// <summary>
        /// Represents a element safe Rectangle.
        /// </summary>
        /// <param name="x">Rectangle x-value</param>
        /// <param name="y">Rectangle y-value</param>
        /// <param name="width">Rectangle width</param>
        /// <param name="height">Rectangle height</param>
        /// <param name="rectMinBounds">The rectangle minimum bounds.</param>
        /// <param name="rectMaxBounds">The rectangle maximum bounds.</param>
        public RectangleType(decimal x, decimal y, decimal width, decimal height, Rect rectMinBounds, Rect rectMaxBounds) : this(new Rect((int) (ushort) x, (int) (ushort) y, (int) (ushort) width, (int) (ushort) height), rectMinBounds, rectMaxBounds) { }

        public RectangleType(Rect rect, Rect rectMinBounds, Rect rectMaxBounds)
        {
            Minimum = rectMinBounds;
            Maximum = rectMaxBounds;
            // Rectangle fields are int, so negative input is clamped to the minimum before the
            // ushort cast.
            X = EnsureValidRange(rect.X, Minimum.X, Maximum.X);
            Y = EnsureValidRange(rect.Y, Minimum.Y, Maximum.Y);
            Width = EnsureValidRange(rect.Width, Minimum.Width, Maximum.Width);
            Height = EnsureValidRange(rect.Height, Minimum.Height, Maximum.Height);
        }

        internal RectangleType(Rect rect, System.Drawing.Size min, System.Drawing.Size max)
        {
            Minimum = new Rect(System.Drawing.Point.Empty, min);
            // Bounds come from sizes: a max size of 800 by 480 gives Maximum (799, 479, 800, 480),
            // so X may reach the width minus one.
            Maximum = new Rect(new System.Drawing.Point(max.Width - 1, max.Height - 1), max);
            // Values are stored without clamping, so the caller must pass a rect already within 0
            // to 65535; each int is cast straight to ushort.
            X = new Number((ushort) rect.X, true);
            Y = new Number((ushort) rect.Y, true);
            Width = new Number((ushort) rect.Width, true);
            Height = new Number((ushort) rect.Height, true);
        }
    }
}
