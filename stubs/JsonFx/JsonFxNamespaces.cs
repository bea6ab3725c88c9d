// Stand-in for JsonFx: the game only imports its namespaces (using JsonFx.Json; using JsonFx.Json.Resolvers;)
// and calls nothing in them, so each namespace holds one empty marker type.
namespace JsonFx.Json { internal static class JsonFxImported { } }
namespace JsonFx.Json.Resolvers { internal static class JsonFxResolversImported { } }
