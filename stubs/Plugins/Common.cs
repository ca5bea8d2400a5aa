// Stand-in for the maker's plug-in layer: the namespace Common, which src opens with using and takes nothing from.
namespace Common {
}
