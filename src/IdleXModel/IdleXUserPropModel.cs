/*
 * Saves and loads props under fixed keys. AllNoUsedProps maps each prop type to an inner map of
 * int to int, and UsingProps maps a prop type to one int. The constructor loads both maps, Save
 * writes both back, and no method here changes them.
 */
using System.Collections.Generic;
using GameUtil;
using IdleXModel;

namespace IdleXModel
{
    public class IdleXUserPropModel : IdleXSaveableData
    {
        public Dictionary<TypeOfProp, Dictionary<int, int>> AllNoUsedProps;
        public Dictionary<TypeOfProp, int> UsingProps;

        public IdleXUserPropModel()
        {
            Load();
        }

        protected override void Load()
        {
            AllNoUsedProps = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_PROPS", new Dictionary<TypeOfProp, Dictionary<int, int>>());
            UsingProps = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_USING_PROPS", new Dictionary<TypeOfProp, int>());
        }

        public override void Save()
        {
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_PROPS", AllNoUsedProps);
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_USING_PROPS", UsingProps);
        }
    }
}
