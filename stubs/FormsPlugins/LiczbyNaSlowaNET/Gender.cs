// Part of the LiczbyNaSlowaNET stand-in: the grammatical gender of a counted noun (it changes "jeden"/"dwa").
namespace LiczbyNaSlowaNET
{
    internal enum Gender
    {
        Masculine,
        Feminine,
        Neuter
    }
}
