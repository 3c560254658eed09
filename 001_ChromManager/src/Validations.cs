/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using System.Windows.Forms;

namespace ChromManager
{
    public class Validations
    {
        public Validations()
        {
        }
    }
}
