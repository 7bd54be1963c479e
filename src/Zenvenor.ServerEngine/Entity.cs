/*
 * Declares a class hierarchy rooted at Entity, split into Node and Operation branches; every class
 * has only an empty public constructor, so the types carry no state or behavior.
 */
namespace Zenvenor.ServerEngine {

    public class Entity {
        public Entity() {

        }        
    }

	public class Node : Entity {

        public Node() {

        }

	}

	public class Switch : Node {

        public Switch() {

        }

	}

	public class If : Switch {

        public If() {

        }

	}

	public class Operation : Entity {

        public Operation() {

        }

	}

	public class Binaire : Operation {

        public Binaire() {

        }

	}

	public class Comparaison : Binaire {

        public Comparaison() {

        }

	}

	public class Unaire : Operation {

        public Unaire() {

        }

	}

	public class While : Node {

        public While() {

        }

	}

	/// <summary>
	/// For derives from While, so a type test for While also matches For.
	/// </summary>
	public class For : While {

        public For() {

        }

	}

	public class Affectation : Binaire {

        public Affectation() {

        }

	}
}
