namespace CalleZo
{
    /// <summary>
    /// Role codes: each value is a distinct power of two (Member takes 2 implicitly after Admin 1),
    /// so the values could combine bitwise, though no Flags attribute is declared.
    /// </summary>
    public enum UserRole
    {
        Admin = 1,
        Member, 
        CountryAmbassador=4,
        RegionAmbassador=8,
        CityAmbassador=16,
        ChapterCoordinator=32,
        President=64,
        VP=128,
        Secretary=256,
        VHL=512,
        TeamView=1024,
        OfficeAdmin=2048,
        MC=4096
    }
}
