using System;

namespace Microsoft.Xna.Framework.Content
{
    // Summary:
    //     Excludes a public value from being serialized.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ContentSerializerIgnoreAttribute : Attribute
    {
        //
        // Summary:
        //     Initializes a new instance of Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute.
        public ContentSerializerIgnoreAttribute()
        {
        }
    }
}
