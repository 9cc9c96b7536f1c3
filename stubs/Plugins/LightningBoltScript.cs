// Stand-in for the DigitalRuby LightningBolt asset-store plugin (a lightning line drawn between two
// objects). Not the vendor's code: a blank component holding the ends the game sets.
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    [ComponenteDePlugin]
    public class LightningBoltScript : Component
    {
        public GameObject StartObject;
        public GameObject EndObject;
    }
}
