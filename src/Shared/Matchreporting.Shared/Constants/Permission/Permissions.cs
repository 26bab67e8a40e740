/*
 * Defines the permission claim type and the role names, and gathers the role names by reflection
 * so callers get every public static value declared in the nested Roles class.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Welvevex.Matchreporting.Application.Constants.Permission
{
    public static class Permissions
    {
        public const string PERMISSION_TYPE = "WELVEVEX.PERMISSION.MATCHREPORTING";

        public static List<string> GetRegisteredRoles()
        {
            var values = new List<string>();
            
            // Nested types are matched by name, so only a class called exactly "Roles"
            // contributes; renaming it makes the method return an empty list.
            foreach (var p in typeof(Permissions).GetNestedTypes())
            {
                if (p.Name == "Roles")
                {
                    // Constants are public static fields, so all five role strings are read here,
                    // and a constant added to Roles is picked up without changing this method.
                    foreach (var field in p.GetFields(BindingFlags.Static | BindingFlags.Public |
                                                      BindingFlags.FlattenHierarchy))
                    {
                        var fieldValue = field.GetValue(null);

                        if (fieldValue != null)
                        {
                            values.Add(fieldValue.ToString());
                        }
                    }
                }
            }

            return values;
        }

        public static class Roles
        {
            public const string USER = "MATCHREPORTING.USER";
            public const string USER_MATCHOBSERVER = "MATCHREPORTING.USER.MATCHOBSERVER";
            public const string USER_CLUB = "MATCHREPORTING.USER.CLUB";
            public const string USER_CLUB_FANREP = "MATCHREPORTING.USER.CLUB.FANREPRESENTIVE";

            public const string ADMIN = "MATCHREPORTING.ADMIN";
        }
    }
}
