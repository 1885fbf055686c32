/*
 * Computes the SHA-256 digest of one file named on the command line and prints it as uppercase
 * hex, white on blue. With any argument count other than one, it prints usage. A missing path
 * prints a red error, and any exception raised while opening or hashing prints its message in red.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace SHA256
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            HashAlgorithm sHA256Managed = new SHA256Managed();
            if (args.Length == 1)
            {
                string filename = args[0];
                
                // File.Exists also returns false for a directory path, so a directory takes the
                // not-found branch.
                if (File.Exists(filename))
                {
                    try
                    {   
                        FileStream fileStream = File.OpenRead(filename);
                        // ComputeHash reads the stream to its end and returns 32 bytes.
                        byte[] hashValue = sHA256Managed.ComputeHash(fileStream);
                        fileStream.Close();
                        
                        Console.Write("Performing SHA256 hash of file: ");
                        Console.ForegroundColor = ConsoleColor.Yellow;
                        Console.Write(filename);
                        Console.WriteLine("");

                        Console.ForegroundColor = ConsoleColor.White;
                        Console.BackgroundColor = ConsoleColor.Blue;
                        // BitConverter gives pairs like "3F-A0", so removing the dashes leaves 64
                        // hex characters.
                        Console.Write(BitConverter.ToString(hashValue).Replace("-", ""));

                        // Colors are reset before the newline so the blue background does not run
                        // onto the next line.
                        Console.ResetColor();
                        Console.WriteLine("");
                    }
                    catch (Exception e)
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.Write("Exception: " + e.Message);
                        Console.ResetColor();
                        Console.WriteLine("");
                    }
                    
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.Write("Error: File Not Found: " + filename);
                    Console.ResetColor();
                    Console.WriteLine("");
                    return;
                }
            }
            else
            {
                Console.WriteLine("Usage: SHA256 <filename>");
                return;
            }
        }
    }
}
