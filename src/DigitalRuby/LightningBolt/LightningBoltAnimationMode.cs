/*
 * Lists the animation modes a lightning bolt can use, from none to ping-pong.
 */
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public enum LightningBoltAnimationMode
    {
        None,
        Random,
        Loop,
        PingPong
    }
}
