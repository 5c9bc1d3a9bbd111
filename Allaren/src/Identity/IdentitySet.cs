/*
 * Stores who is included as a collection of signed integers: a positive entry is a user id, a
 * negative entry is a group id negated, and 0 stands for everyone. Membership checks and
 * expansions resolve ids through the identity manager reached via AllarenStaticServices, and most
 * collection properties are deferred LINQ queries that run again on each enumeration. Sets come
 * from TryParse, the From factories or IdentitySetBuilder, and are combined with Union and
 * Intersect. ToString writes the same text form that TryParse reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using Allaren.Utils;

namespace Allaren.Identity
{
    [PublicAPI]
    public sealed class IdentitySet
    {
        #region Constructor and properties

        /// <summary>
        /// Backing arrays for the All and Empty singletons; arrays are fixed-size, so Add or Remove
        /// through ICollection throws on them.
        /// </summary>
        static readonly int[] s_allValue = new[] { 0 };
        static readonly int[] s_noneValue = Array.Empty<int>();

        public static readonly IdentitySet All = new IdentitySet(s_allValue);
        public static readonly IdentitySet Empty = new IdentitySet(s_noneValue);

        /// <summary>
        /// Holds whatever collection the creator passed (list, array or hash set); a list from
        /// TryParse may hold duplicates, and a 0 entry makes HasAll true, which most members check
        /// first.
        /// </summary>
        private ICollection<int> Value { get; }

        /// <summary>
        /// Gets a value indicating whether all identities are included.
        /// </summary>
        public bool HasAll => Value.Count > 0 && Value.Contains(0);

        /// <summary>
        /// Gets a value indicating whether no identities are included.
        /// </summary>
        public bool IsEmpty => Value.Count == 0;

        /// <summary>
        /// Gets a collection of users identifiers containing all users included in this set
        /// (directly or indirectly through groups).
        /// </summary>
        public IEnumerable<int> ActiveUsersIds =>
            ActiveUsers.Select(x => x.Id);

        /// <summary>
        /// Gets a collection of users containing all users included in this set
        /// (directly or indirectly through groups).
        /// </summary>
        public IEnumerable<IUser> ActiveUsers =>
            HasAll ? AllarenStaticServices.AllarenIdentityManager.ActiveUsers :
            IsEmpty ? Enumerable.Empty<IUser>() :
            Users.Where(x => x.IsActive);

        /// <summary>
        /// Gets a collection of users identifiers which are directly included in this set (not through group).
        /// </summary>
        public IEnumerable<int> ActiveDirectUsersIds =>
            ActiveDirectUsers.Select(x => x.Id);

        /// <summary>
        /// Gets a collection of users which are directly included in this set (not through group).
        /// </summary>
        public IEnumerable<IUser> ActiveDirectUsers =>
            DirectUsers.Where(x => x.IsActive);

        /// <summary>
        /// Gets a collection of users identifiers containing all users included in this set
        /// (directly or indirectly through groups).
        /// </summary>
        public IEnumerable<int> UsersIds =>
            Users.Select(x => x.Id);

        /// <summary>
        /// Gets a collection of users containing all users included in this set
        /// (directly or indirectly through groups).
        /// </summary>
        public IEnumerable<IUser> Users =>
            HasAll ? AllarenStaticServices.AllarenIdentityManager.Users :
            IsEmpty ? Enumerable.Empty<IUser>() :
            DirectUsers.Concat(Groups.SelectMany(x => x.Members)).Distinct();

        /// <summary>
        /// Positive entries are taken as user ids without checking them against the identity
        /// manager; the 0 marker is excluded, so All yields no direct users.
        /// </summary>
        public IEnumerable<int> DirectUsersIds =>
            IsEmpty ? s_noneValue : Value.Where(x => x > 0);

        /// <summary>
        /// Ids for which GetUser returns null are dropped without notice, so this can be shorter
        /// than DirectUsersIds.
        /// </summary>
        public IEnumerable<IUser> DirectUsers =>
            DirectUsersIds.Select(AllarenStaticServices.AllarenIdentityManager.GetUser).Where(x => x != null);

        /// <summary>
        /// Gets a collection of groups identifiers containing all groups included in this set
        /// (directly or indirectly through parent groups).
        /// </summary>
        public IEnumerable<int> GroupsIds =>
            Groups.Select(x => x.Id);

        /// <summary>
        /// Gets a collection of groups containing all groups included in this set
        /// (directly or indirectly through parent groups).
        /// </summary>
        public IEnumerable<IUserGroup> Groups =>
            HasAll ? AllarenStaticServices.AllarenIdentityManager.Groups :
            DirectGroups.Recursive(x => x.Children).Distinct();

        /// <summary>
        /// Negative entries are flipped back to group ids; for example, entries {5, -2, -7} give 2
        /// and 7.
        /// </summary>
        public IEnumerable<int> DirectGroupsIds =>
            IsEmpty ? s_noneValue : Value.Where(x => x < 0).Select(x => -x);

        /// <summary>
        /// Only groups stored directly, with unknown ids dropped; Groups adds the groups reached
        /// through Children.
        /// </summary>
        public IEnumerable<IUserGroup> DirectGroups =>
            DirectGroupsIds.Select(AllarenStaticServices.AllarenIdentityManager.GetGroup).Where(x => x != null);

        /// <summary>
        /// Wraps the given collection without copying it and rejects null.
        /// </summary>
        internal IdentitySet(ICollection<int> value)
        {
            Value = value ?? throw new ArgumentNullException(nameof(value));
        }
        #endregion

        #region Methods

        /// <summary>
        /// User identities go to HasUser and every other type goes to HasGroup.
        /// </summary>
        public bool Has(IIdentity identity, bool directOnly = false) =>
            identity.Type == IdentityType.User ? HasUser(identity.Id, directOnly) : HasGroup(identity.Id, directOnly);

        /// <summary>
        /// All gives true unless directOnly is set, Empty gives false, and directOnly tests only
        /// the raw entry. Otherwise the method returns true on a direct entry equal to userId, or
        /// on a group entry found among the user's Groups expanded through Parents. That expansion
        /// is loaded once, at the first group entry, and reused; an unknown user ends the search
        /// with false.
        /// </summary>
        public bool HasUser(int userId, bool directOnly = false)
        {
            if (HasAll)
                return !directOnly;
            if (IsEmpty)
                return false;

            if (directOnly)
                return Value.Contains(userId);

            ICollection<IUserGroup> groups = null;

            foreach (var id in Value)
            {
                if (id == userId)
                    return true;

                if (id < 0) // Group
                {
                    if (groups == null)
                    {
                        var user = AllarenStaticServices.AllarenIdentityManager.GetUser(userId);
                        if (user == null)
                            return false;

                        groups = user.Groups.Recursive(x => x.Parents).ToList();
                    }

                    if (groups.Any(x => x.Id == -id))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Works like HasUser but looks only at group entries. A group matches when the set holds
        /// it directly or holds one of the groups reached from its Parents. Those ancestors are
        /// loaded once, at the first group entry that is not the target itself; an unknown group
        /// returns false there.
        /// </summary>
        public bool HasGroup(int groupId, bool directOnly = false)
        {
            if (HasAll)
                return !directOnly;

            if (IsEmpty)
                return false;
            
            // Groups are stored negated, so the direct check looks for -groupId.
            if (directOnly)
                return Value.Contains(-groupId);

            ICollection<IUserGroup> userGroupRelations = null;

            foreach (var id in Value)
            {
                if (id < 0)
                {
                    if (groupId == -id)
                        return true;

                    if (userGroupRelations == null)
                    {
                        var group = AllarenStaticServices.AllarenIdentityManager.GetGroup(groupId);
                        if (group == null)
                            return false;
                        
                        userGroupRelations = group.Parents.Recursive(x => x.Parents).ToList();
                    }

                    if (userGroupRelations.Any(x => x.Id == -id))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns collection of plain values stored in this object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ICollection<int> ToRawSet()
        {
            // Returns the stored collection itself, not a copy.
            return Value;
        }

        /// <summary>
        /// Compares entry counts first, then checks that each entry of other is in a hash set built
        /// from this set's entries; the HasAll and IsEmpty branches run only after the counts
        /// agree.
        /// </summary>
        bool Equals(IdentitySet other)
        {
            if (other == null)
                throw new ArgumentNullException(nameof(other));

            if (Value.Count != other.Value.Count)
                return false;

            if (HasAll)
                return other.HasAll;
            if (IsEmpty)
                return other.IsEmpty;

            var thisHashSet = new HashSet<int>(Value);
            return other.Value.All(thisHashSet.Contains);
        }

        public override bool Equals(object obj) => obj is IdentitySet s && (ReferenceEquals(this, obj) || Equals(s));

        /// <summary>
        /// Mixes the entry count with the XOR of the distinct entries, so entry order does not
        /// matter. Example: {5} gives 1 * 397 ^ 5 * 17 = 397 ^ 85 = 472, and any set with no
        /// entries gives 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (Value.Count <= 0)
                return 0;

            return Value.Count * 397 ^ Value.Distinct().Aggregate(0, (h, x) => h ^ x.GetHashCode()) * 17;
        }

        /// <summary>
        /// Writes "all", an empty string, or user ids in ascending order followed by g-prefixed
        /// group ids. Negative entries sort ascending, so larger group ids come first: {-2, 7, 3,
        /// -5} gives "3 7 g5 g2".
        /// </summary>
        public override string ToString()
        {
            if (HasAll)
                return "all";
            if (IsEmpty)
                return "";

            var s = new StringBuilder(64);
            foreach (var i in Value.OrderBy(x => x < 0).ThenBy(x => x))
            {
                if (s.Length > 0)
                    s.Append(' ');

                if (i > 0)
                    s.Append(i);
                else
                {
                    s.Append('g');
                    s.Append(-i);
                }
            }

            return s.ToString();
        }

        /// <summary>
        /// Gives localized text for All and Empty; otherwise it lists direct user logins sorted,
        /// then direct group codes sorted, joined by ", ". Members reached only through groups are
        /// not listed.
        /// </summary>
        public string ToDisplayString()
        {
            if (HasAll)
                return AllarenStaticServices.AllarenStringLocalizer["Wszyscy"].ToString();
            if (IsEmpty)
                return AllarenStaticServices.AllarenStringLocalizer["Nikt"].ToString();

            return string.Join(", ", DirectUsers.Select(x => x.Login).OrderBy(x => x).Concat(DirectGroups.Select(x => x.Code).OrderBy(x => x)));
        }

        /// <summary>
        /// The builder copies the entries into its own hash set, so edits there leave this set
        /// unchanged.
        /// </summary>
        public IdentitySetBuilder ToBuilder()
        {
            return new IdentitySetBuilder(Value);
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Throws ArgumentException wherever TryParse returns null.
        /// </summary>
        public static IdentitySet Parse(string identityVector)
        {
            return TryParse(identityVector) ?? throw new ArgumentException("Invalid identity vector string.", nameof(identityVector));
        }

        /// <summary>
        /// Removes apostrophes, then maps null, empty, "nobody" or "none" to Empty and "all" to
        /// All, ignoring case under the current culture. Otherwise it splits on spaces, commas and
        /// semicolons. A token starting with a digit is a user id, and one starting with d or g is
        /// a negated group id. Any other start, including "-" or "all" inside a longer vector, or a
        /// number that fails to parse, makes the result null. Example: "3, g2;'7'" gives [3, -2,
        /// 7].
        /// </summary>
        public static IdentitySet TryParse(string identityVector)
        {
            identityVector = identityVector?.Replace("'", string.Empty);
            if (string.IsNullOrEmpty(identityVector) ||
                identityVector.Equals("nobody", StringComparison.CurrentCultureIgnoreCase) ||
                identityVector.Equals("none", StringComparison.CurrentCultureIgnoreCase))
                return Empty;

            if (identityVector.Equals("all", StringComparison.CurrentCultureIgnoreCase))
                return All;

            var identityStrings = identityVector.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            var list = new List<int>();

            for (var i = 0; i < identityStrings.Length; i++)
            {
                int id;

                // User or group
                switch (char.ToLower(identityStrings[i][0]))
                {
                    case var c when char.IsDigit(c):
                    {
                        if (!int.TryParse(identityStrings[i], out id))
                            return null;

                        break;
                    }
                    case 'd':
                    case 'g':
                    {
                        if (!int.TryParse(identityStrings[i].Substring(1), out id))
                            return null;

                        id = -id;
                        break;
                    }
                    default:
                    {
                        return null;
                    }
                }

                // Add item
                if (id != 0)
                    list.Add(id);
            }

            // Zero ids such as "0" or "g0" were skipped and duplicates were kept, so "0" alone
            // gives a set that IsEmpty reports empty although it is not the Empty instance.
            return new IdentitySet(list);
        }

        public static IdentitySet Union(params IdentitySet[] items)
        {
            return Union((IEnumerable<IdentitySet>)items);
        }

        /// <summary>
        /// Folds the sets pairwise starting from Empty, so an empty sequence gives Empty.
        /// </summary>
        public static IdentitySet Union(IEnumerable<IdentitySet> items)
        {
            return items.Aggregate(Empty, Union);
        }

        /// <summary>
        /// Returns one of the inputs itself when either is All or Empty; otherwise it merges raw
        /// entries into a new hash set without expanding groups, so {5} and {-2} give {5, -2}.
        /// </summary>
        public static IdentitySet Union(IdentitySet item1, IdentitySet item2)
        {
            if (item1.HasAll || item2.IsEmpty)
                return item1;
            if (item2.HasAll || item1.IsEmpty)
                return item2;

            var combined = new HashSet<int>(item1.Value);
            combined.UnionWith(item2.Value);
            return new IdentitySet(combined);
        }

        public static IdentitySet Intersect(params IdentitySet[] items)
        {
            return Intersect((IEnumerable<IdentitySet>)items);
        }

        /// <summary>
        /// Starts from the first item and intersects each later one into it; an empty sequence
        /// gives Empty.
        /// </summary>
        public static IdentitySet Intersect(IEnumerable<IdentitySet> items)
        {
            var first = true;
            var result = Empty;

            foreach (var item in items!)
            {
                if (first)
                {
                    result = item;
                    first = false;
                }
                else
                    result = Intersect(result, item);
            }

            return result;
        }

        /// <summary>
        /// All acts as the neutral element and Empty absorbs. Otherwise an entry from either side
        /// is kept when the other side holds it raw, or when it is a user id among the other side's
        /// Users, which include group members. Group entries survive only when both sides hold them
        /// directly. Example: {5, -2} with {-3}, whose Users include 5, gives {5}.
        /// </summary>
        public static IdentitySet Intersect(IdentitySet item1, IdentitySet item2)
        {
            if (item1.HasAll)
                return item2;
            if (item2.HasAll)
                return item1;
            if (item1.IsEmpty || item2.IsEmpty)
                return Empty;

            var combined = new HashSet<int>();

            foreach (var x in item1.Value)
            {
                if (item2.Value.Contains(x) || x > 0 && item2.UsersIds.Contains(x))
                    combined.Add(x);
            }

            foreach (var x in item2.Value)
            {
                if (!combined.Contains(x) && (item1.Value.Contains(x) || x > 0 && item1.UsersIds.Contains(x)))
                    combined.Add(x);
            }

            return new IdentitySet(combined);
        }

        /// <summary>
        /// Copies the ids without filtering, so a 0 id makes the set HasAll, whereas TryParse drops
        /// 0.
        /// </summary>
        public static IdentitySet FromUsers(params int[] userIds)
        {
            return new IdentitySet(userIds.Select(x => x).ToList());
        }

        public static IdentitySet FromGroups(params int[] groupIds)
        {
            return new IdentitySet(groupIds.Select(x => -x).ToList());
        }

        /// <summary>
        /// Group identities are negated and every other type is stored as it is.
        /// </summary>
        public static IdentitySet FromIdentities(params IIdentity[] identities)
        {
            return new IdentitySet(identities.Select(x => x.Type == IdentityType.Group ? -x.Id : x.Id).ToList());
        }

        /// <summary>
        /// Creates instance from plain value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IdentitySet FromRawSet(ICollection<int> value)
        {
            // Wraps the collection without copying it.
            return new IdentitySet(value);
        }

        #endregion

        #region Obsolete

        /// <summary>
        /// Gets a value indicating whether no identities are included.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use IsEmpty instead.")]
        public bool Nobody => IsEmpty;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use Empty instead.")]
        public static IdentitySet None => Empty;

        #endregion
    }
}
