// Namespaces of the SDK that the game imports and takes nothing from.
namespace AVInAppPurchase { }
namespace AceLevelDesign { }
namespace AceOffers { }
namespace TorriRoWindows { }
namespace Chartboost { }
namespace IFacebook { }
