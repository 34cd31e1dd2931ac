/*
 * Wraps a version string with value equality and ordering operators. Equality compares the raw
 * strings exactly, so "1.0" and "1.00" differ. Ordering is built on the greater-than operator:
 * runs of digits are padded to a common width and the strings are then compared character by
 * character. The other comparison operators are derived from Equals and greater-than.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MelleRel.DomainModel
{
    [Serializable]
    public class FileVersion : IEquatable<FileVersion>
    {
        private string _version;

        public FileVersion()
        {
        }

        public FileVersion(string version)
        {
            _version = version;
        }

        public string Version
        {
            get { return _version; }
            set
            {
                _version = value;
            }
        }


        /// <summary>
        /// Two instances whose strings are both null count as equal; a null argument never does.
        /// </summary>
        public bool Equals(FileVersion other)
        {
            return !ReferenceEquals(other, null) && _version == other._version;
        }

        public override int GetHashCode()
        {
            return -930009502 + EqualityComparer<string>.Default.GetHashCode(_version);
        }

        public override string ToString()
        {
            return _version;
        }

        public override bool Equals(object obj)
        {
            var version = obj as FileVersion;
            return !ReferenceEquals(version, null) && Equals(version);
        }

        #region Comperators

        /// <summary>
        /// The static object.Equals treats two null references as equal and one null as unequal;
        /// otherwise it calls the Equals(object) override.
        /// </summary>
        public static bool operator ==(FileVersion left, FileVersion right)
        {
            if (Equals(left, right)) return true;
            return false;
        }

        public static bool operator !=(FileVersion left, FileVersion right)
        {
            if (Equals(left, right)) return false;
            return true;
        }

        public static bool operator >=(FileVersion left, FileVersion right)
        {
            if (left.Equals(right)) return true;
            if (left > right) return true;
            return false;
        }

        public static bool operator <=(FileVersion left, FileVersion right)
        {
            if (left.Equals(right)) return true;
            if (left < right) return true;
            return false;
        }

        public static bool operator >(FileVersion left, FileVersion right)
        {
            // A null version is never greater; a non-null version is greater than a null one; two
            // nulls give false.
            if (left._version == null) return false;
            if (right._version == null) return true;
            // Numbers are padded to one width, so that 10 compares after 9.
            var leftVersion = Regex.Replace(left._version, @"\d+", m => m.Value.PadLeft(10, '0'));
            var rightVersion = Regex.Replace(right._version, @"\d+", m => m.Value.PadLeft(10, '0'));
            // Example: "1.9" vs "1.10" become "0000000001.0000000009" vs "0000000001.0000000010";
            // the first differing character is '0' against '1', so the result is false.
            for (int i = 0; i < leftVersion.Length; i++)
            {
                char leftChar = leftVersion[i];
                if (rightVersion.Length > i)
                {
                    char rightChar = rightVersion[i];

                    if (leftChar > rightChar) return true;
                    if (leftChar < rightChar) return false;
                }
                else
                {
                    // When left is longer and its prefix matches all of right, it counts as
                    // greater, e.g. "1.0a" > "1.0"; if right is longer or both are identical, the
                    // loop ends and the result is false.
                    return true;
                }
            }

            return false;
        }

        public static bool operator <(FileVersion left, FileVersion right)
        {
            // Less-than means neither equal nor greater, so it stays consistent with the
            // greater-than operator.
            bool isEqual = left.Equals(right);
            bool isGreater = left > right;
            return !isEqual && !isGreater;
        }
        
        #endregion
    }
}
