using System;

namespace SylaVex.Common
{
    /// <summary>
    /// Helper class for groups that can be created with linq. Making it easy to use as menuStrip or toolbar trees.
    /// </summary>
    /// <typeparam name="TGroup"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    public abstract class Groupable<TGroup, TValue> : IComparable
        where TGroup : IComparable
        where TValue : IComparable
    {
        /// <summary>
        /// The group
        /// </summary>
        public abstract TGroup Group { get; }
        /// <summary>
        /// The value
        /// </summary>
        public abstract TValue Value { get; }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared. 
        /// Less than zero indicates this is less than <paramref name="obj"/>.
        /// </returns>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <exception cref="T:System.ArgumentException"> 
        /// <paramref name="obj"/> is not the same type as this instance.</exception>
        public int CompareTo(object obj)
        {
            // A non-Groupable argument throws InvalidCastException, and null throws
            // NullReferenceException.
            var other = (Groupable<TGroup,TValue>) obj;
            // Items are ordered by Group first, and Value only breaks ties within the same group.
            if (!other.Group.Equals(Group))
            {
                return Group.CompareTo(other.Group);
            } // else:
            return (Value.CompareTo(other.Value));
        }

        /// <summary>
        /// Returns the <see cref="P:Value.ToString()" /> representation of this object.
        /// </summary>
        /// <returns><see cref="P:Value.ToString()" /></returns>
        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Groupable{TGroup,TValue}"/> class.
        /// </summary>
        protected Groupable() : base()
        {
        }
    }
}
