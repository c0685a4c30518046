// Stand-ins for two libraries that the scripts name only in a `using`: Google commons and ArabicSupport.
namespace commons.google
{
}

namespace ArabicSupport
{
}
