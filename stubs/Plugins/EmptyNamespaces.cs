// Stand-in for plugin namespaces that src/ names in `using` lines but takes no member from.
namespace GameCollections { }
namespace com.ootii.Messages { }
namespace SimpleJSON { }
namespace SA.Common.Animation { }
