using System;

namespace Snow
{
    /// <summary>A service call into the host program: a key naming the service and its argument.</summary>
    public delegate object CommandHandler(string key, object value = null);

    /// <summary>
    /// Marks a plug-in UserControl that a host lists under ControlName. The host sets the static
    /// Command and CreatorEntity so that plug-ins can reach it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SnowAttribute : Attribute
    {
        /// <summary>Set by the host; plug-ins call it with a service key. Null until a host sets it.</summary>
        public static CommandHandler Command;
        /// <summary>Set by the host; makes an entity from a type name and arguments.</summary>
        public static Func<string, object[], Entity> CreatorEntity;

        public string ControlName { get; set; }
        public string ImageName { get; set; }
        public bool IsOutBook { get; set; }
    }

    /// <summary>Marks an entity property for the hosts' property editors, which read it by reflection.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class EntityAttribute : Attribute
    {
        /// <summary>True when the editor may offer this property's value for copying to other entities.</summary>
        public bool Matching { get; set; }
        /// <summary>A number the host uses to tell the marked properties apart.</summary>
        public int Mark { get; set; }
    }

    /// <summary>Marks a method the host calls once after loading the plug-in assembly.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class LoadingEvent : Attribute
    {
    }
}
