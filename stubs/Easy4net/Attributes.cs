// Stand-in for the Easy4net ORM, which NuGet does not serve: only the members this project calls.
using System;

namespace Easy4net.Attributes
{
    /// <summary>
    /// Marks a property that is a column of the class's table (the table is named after the class).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class Field : Attribute
    {
    }
}

namespace Easy4net.Context
{
    /// <summary>
    /// Base of the entities that have an auto-increment primary key.
    /// </summary>
    public class base_model
    {
        public long id { get; set; }
    }
}
