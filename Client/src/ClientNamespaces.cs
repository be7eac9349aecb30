// TouchManagerImp imports these namespaces; none of the types it uses lives there.
namespace LogicClient { }
namespace ClientLoader { }
