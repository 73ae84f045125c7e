namespace de.belderio.Media.Overlay
{
    public enum OverlayType
    {
        noType = 0,
        rectangle = 1,
        line = 2,
        reticle = 3,
        circle = 4,
        image = 5,
        text = 6
    }

    public enum OverlayPenStyle { Solid, Dashed }
    public enum OverlayPenWidth
    {
        VeryThin = 1,
        Thin = 2,
        Normal = 4,
        Thick = 8,
        VeryThick = 16,
        VeryVeryThick = 32
    }
    public enum OverlayLineDirection { Horizontal, Vertical };
    

}
