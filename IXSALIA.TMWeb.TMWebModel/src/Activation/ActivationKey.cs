/*
 * Immutable pairing of an activation type with its key string, both fixed at construction.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.Activation
{
    public class ActivationKey
    {
        public ActivationKey(ActivationType type, string key)
        {
            Type = type;
            Key = key;
        }

        public ActivationType Type { get; }

        public string Key { get; }
    }
}
