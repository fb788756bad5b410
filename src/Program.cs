/*
 * Prints the result of one AmbientLight.setBrightness call to the console.
 */
using System;

namespace ContextSensitiveProject
{
    class Program
    {
        static void Main()
        {
            Console.WriteLine(new AmbientLight().setBrightness());
        }
    }
}
