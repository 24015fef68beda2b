/*
 * Holds a UserObject inside a Java.Lang.Object; the user starts as null.
 */
using JallaTra.Core.Models;

namespace VelriDor.Android
{
    public class User : Java.Lang.Object
    {
        public UserObject user { get; set; }
    }
}
