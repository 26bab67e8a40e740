using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Welvevex.Matchreporting.Infrastructure;

/// <summary>
/// The JSON options of the controllers and of the database's JSON columns: every abstract class of this
/// assembly is serialized polymorphically, with "$type" = the class name as discriminator.
/// </summary>
public static class JsonDefaults
{
    public static readonly JsonSerializerOptions Options = Configure(new JsonSerializerOptions(JsonSerializerDefaults.Web));

    public static JsonSerializerOptions Configure(JsonSerializerOptions options)
    {
        options.Converters.Add(new JsonStringEnumConverter());
        options.AllowOutOfOrderMetadataProperties = true;
        options.TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { AddDerivedTypes } };
        return options;
    }

    private static readonly Type[] ConcreteTypes = typeof(JsonDefaults).Assembly.GetTypes()
        .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition).ToArray();

    private static void AddDerivedTypes(JsonTypeInfo typeInfo)
    {
        if (!typeInfo.Type.IsClass || !typeInfo.Type.IsAbstract || typeInfo.Kind != JsonTypeInfoKind.Object || typeInfo.Type.Assembly != typeof(JsonDefaults).Assembly)
            return;

        typeInfo.PolymorphismOptions = new JsonPolymorphismOptions();
        foreach (var type in ConcreteTypes.Where(typeInfo.Type.IsAssignableFrom))
            typeInfo.PolymorphismOptions.DerivedTypes.Add(new JsonDerivedType(type, type.Name));
    }
}
