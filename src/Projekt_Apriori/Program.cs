/*
 * Runs a console menu loop that mines association rules from a space-separated transaction file
 * with Accord's Apriori and prints them. Option 1 reads Testfile.txt line by line into a jagged
 * array of item arrays. It then learns rules with the current minSupport and minConfidence and
 * writes each rule, with its support divided by the transaction count, to both the console and
 * TestfileOutput.txt. Option 2 replaces both thresholds from user input, and option 3 ends the
 * loop. The thresholds persist across loop iterations, so they must be set before option 1 for a
 * run to use them.
 */
using System;
using System.IO;
using Accord.MachineLearning.Rules;

namespace ConsoleApp1
{
    class Program
    {
        static void Main(string[] args)
        {
            string line;
            // Each line is split on single spaces, so two adjacent spaces produce an empty item in
            // that transaction.
            char separator = ' ';
            string fileName = "Testfile";
            int dbLength = 0;
            // Treated as a transaction count, as the later division of rule support by dbLength
            // shows.
            int minSupport = 2;
            string readString;
            int menuNumber = 0;
            // Held as a fraction from 0 to 1; the settings branch converts percentage input to
            // this form.
            double minConfidence = 0.7;
            string chosenNumber;
            string[][] lines = new string[][] { };

            while (menuNumber != 3)
            {

                Console.Clear();

                Console.WriteLine("Menu");
                Console.WriteLine("1. Rozpocznij");
                Console.WriteLine("2. Ustawienia");
                Console.WriteLine("3. Zakończ");

                readString = Console.ReadLine();
                // Input that does not parse sets menuNumber to 0, which matches no case and simply
                // redraws the menu.
                int.TryParse(readString, out menuNumber);

                switch (menuNumber)
                {
                    // STARTOWE 
                    case 1:
                        Console.Clear();
                        Console.WriteLine("Wybrano 1");
                        // Both the counter and the array are reset so that a second run does not
                        // add onto the transactions from the previous run.
                        dbLength = 0;
                        lines = new string[][] { };


                        // WCZYTANIE PLIKU I ROZPOCZĘCIE PRZETWARZANIA
                        try
                        {
                            
                            using (StreamReader f = new StreamReader(fileName + ".txt"))
                            {
                                while (!f.EndOfStream)
                                {
                                    line = f.ReadLine();
                                    dbLength += 1;

                                    // Grows the array by one slot per line, so dbLength always
                                    // ends equal to lines.Length.
                                    Array.Resize(ref lines, lines.Length + 1);
                                    lines[lines.Length - 1] = line.Split(separator);
                                }
                            }
                        }
                        catch (IOException e)
                        {
                            // Execution continues after this message, so learning runs on whatever
                            // lines were read before the failure, possibly none.
                            Console.WriteLine("Nie znaleziono pliku");
                            Console.WriteLine(e.Message);
                            Console.ReadKey();
                        }

                        var apriori = new Apriori<string>(minSupport, minConfidence);
                        var classifier = apriori.Learn(lines);


                        // DANE OUTPUT
                        var rules = classifier.Rules;

                        using (StreamWriter outputFile = new StreamWriter("TestfileOutput.txt"))
                        {
                            for(int i = 0; i < rules.Length; i++)
                            {
                                // For example, a rule with support 3 in a 10-line file prints 0.3.
                                Console.WriteLine(rules[i] + " Support/Number of transactiona: " + Math.Round(((double)rules[i].Support/dbLength), 2));
                                outputFile.WriteLine(rules[i] + " Support/Number of transactiona: " + Math.Round(((double)rules[i].Support/dbLength), 2));
                            }
                            Console.ReadKey();
                        }
                        break;
                    
                    // USTAWIENIA 
                    case 2:
                        Console.Clear();
                        // These zeroes are overwritten anyway by the out parameters of the
                        // TryParse calls below.
                        minConfidence = 0;
                        minSupport = 0;
                        bool indicator = false;
                        Console.WriteLine("Wybrano ustawienia");

                        Console.WriteLine("Wprowadź minimalne wsparcie: ");

                        // MINSUPPORT
                        chosenNumber = Console.ReadLine();
                        // Repeats until an integer is entered; no range check is made, so zero or
                        // negative values are accepted.
                        while (!int.TryParse(chosenNumber, out minSupport))
                        {
                            Console.WriteLine("Błędne dane. Spróbuj ponownie");
                            chosenNumber = Console.ReadLine();
                        }

                        // MINCONFIDENCE
                        Console.WriteLine("Wprowadź minimalną wiarygodność (1-100):");
                        chosenNumber = Console.ReadLine();
                        // A failed parse leaves 0, which falls into the retry branch below.
                        double.TryParse(chosenNumber, out minConfidence);

                        while (!indicator)
                        {
                            if (minConfidence > 0 && minConfidence <= 100)
                            {
                                // Input 70 becomes 0.7 and 100 becomes 1.0; 0, negatives or values
                                // above 100 prompt again.
                                minConfidence = minConfidence / 100;
                                indicator = true;
                            }
                            else
                            {
                                Console.WriteLine("Błędne dane. Spróbuj ponownie");
                                chosenNumber = Console.ReadLine();
                                double.TryParse(chosenNumber, out minConfidence);
                            }
                        }

                        break;
                }
            
            }
            // Reached only after option 3 ends the loop.
            Console.Clear();
            Console.WriteLine("Wybrano 3");
            Console.WriteLine("Wciśnij dowolny klawisz aby zamknąć program");

            // wait for the user response
            Console.ReadKey();
        }
    }
}
