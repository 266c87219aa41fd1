// Replacement for the SqlSugar ORM, which no package registry here serves: only the two members the
// services use. The data access itself is the project's own repository code on EF Core.
using System;

namespace SqlSugar
{
    /// <summary>
    /// The direction of a sort.
    /// </summary>
    public enum OrderByType
    {
        Asc,
        Desc
    }

    /// <summary>
    /// Column settings of an entity property; IsIdentity marks a key the database numbers itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SugarColumn : Attribute
    {
        public bool IsIdentity { get; set; }
    }
}
