namespace ABakingSuccess
{
    public class MechanicScene : Scene
    {
        public MechanicScene(Global globalVariables)
            : base(globalVariables, "MechanicScene")
        {
        }
    }
}
