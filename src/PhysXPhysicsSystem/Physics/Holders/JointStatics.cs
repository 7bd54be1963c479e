/*
 * An empty internal struct with no fields or methods.
 */
namespace Physics.Holders {
    internal struct JointStatics {
    }
}
