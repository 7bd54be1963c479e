/*
 * An empty internal struct with no fields or methods.
 */
namespace Physics.Statics {
    internal struct BodyStatics {
    }
}
