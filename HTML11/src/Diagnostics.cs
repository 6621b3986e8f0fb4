namespace HTML11
{
    //
    // Diagnostics
    //
    // Writes diagnostic lines to the Visual Studio Output window
    //
    public class Diagnostics
    {
        //
        // Construct
        //
        public Diagnostics(VSServices vs)
        {
            this.vs = vs;
        }

        //
        // Output a time-stamped diagnostic line
        //
        public void OutputLine(string text)
        {
            vs.OutputDiagLine(text);
        }

        // Locals
        VSServices vs;
    }
}
