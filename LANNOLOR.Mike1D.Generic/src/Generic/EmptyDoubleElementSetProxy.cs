namespace LANNOLOR.Mike1D.Generic
{
    public partial class EmptyDoubleElementSetProxy : EmptyDoubleProxy, IDoubleElementSetProxy
    {
        //This none instance may only be used when the structure is on eventseries output
        public static EmptyDoubleElementSetProxy Instance = new EmptyDoubleElementSetProxy();
    }
}
