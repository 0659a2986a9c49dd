namespace IdleXModel
{
    /// <summary>
    /// What a card buff acts on; cards are matched by it.
    /// </summary>
    public enum EffectType
    {
    }

    /// <summary>
    /// What a skill buff acts on; skills are matched by it.
    /// </summary>
    public enum SkillType
    {
    }

    /// <summary>
    /// Card rarity.
    /// </summary>
    public enum RarityLevel
    {
    }
}
