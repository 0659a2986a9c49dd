namespace IdleXView
{
    /// <summary>
    /// Particle effects of the bought-or-used popup.
    /// </summary>
    public enum TypeOfParticle
    {
        Prop
    }
}
