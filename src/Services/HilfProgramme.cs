namespace WettkampfVereinAPP.Services
{
    public static class HilfProgramme
    {
        public static bool IntZuBool(int zahl)
        {
            bool aktiv = false;
            if(zahl == 1)
            {
                aktiv = true;
            }
            return aktiv;
        }

    }
}
