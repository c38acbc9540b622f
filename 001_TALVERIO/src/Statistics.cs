using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Calraro.PTD;

namespace TALVERIO
{
    /// <summary>
    /// A worker thread that appends playback statistics to a fixed-row binary file and reads them
    /// back.
    /// </summary>
    internal class Statistics
    {
        /// <summary>
        /// One row is 4 + 4 + 4 + 8 bytes: number, m, l and the time as a long.
        /// </summary>
        private const int ROW_SIZE = 20;
        public Statistics() { }

        public static void Run(CommQueue<Command> dispQ, CommQueue<ExtCommand> statQ)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TALVERIO");
            // The file lives under the roaming application data folder, in
            // TALVERIO\statistics\stat.stat.
            string pathFile=Path.Combine(path, "statistics//stat.stat");

        
            
            while (true) // Pętla nieskończona
            {
                try
                {
                    ExtCommand extCom = statQ.Dequeue();
                    if (extCom.IsStatistics())
                    {
                        if (extCom.AsStatistics().IsAdd())
                        {
                            Statistic_row stat=extCom.AsStatistics().AsAdd().GetRow();
                            // A command only comes back when this write created the file, to
                            // report the first number used.
                            Command comm = AddRow(stat, pathFile, (int)extCom.AsStatistics().AsAdd().GetMax_serwer());
                            if(comm!=null)
                                dispQ.Enqueue(comm);
                        }
                        else
                        {
                            try
                            {
                                // Get carries the number of the row to read from.
                                int numer = (int)extCom.AsStatistics().AsGet();
                                var rows = GetRows(numer, pathFile);
                                dispQ.Enqueue(Command.MkStatistics(Commandstatistics.MkData(Statistic_rows.Mk(rows.ToArray()))));
                            }
                            catch (Exception ex)
                            {
                                Deb.die(ex);
                            }
                        }
                    }
                    else
                    {
                        Deb.die("w Statistics jest niewłaściwa komenta");
                    }
                    extCom = null;
                }
                catch (Exception ex)
                {
                    Deb.die(ex);
                }

            }
        }

        /// <summary>
        /// Dodaje wiersz do pliku. Wiersz zajmuje 20 bajtów: numer, m i l (po 4 bajty) oraz czas (8 bajtów).
        /// </summary>
        /// <param name="sr"> pojedyncza komórka pliku statystyki </param>
        /// <param name="filepath"> </param>
        /// <param name="maxServer"> maksymalna liczba zlogowanyc  serwerów </param>
        /// <returns></returns>
        public static Command AddRow(Statistic_row sr, string filepath, int maxServer)
        {
            int number=(int)sr.GetNumber();
            Command first = null;
            if (!File.Exists(filepath))
            {
                // The first row of a new file takes the maximum server number in place of its own
                // number. GetRows reads it back as the base for row positions.
                number = maxServer;
                first=Command.MkStatistics(Commandstatistics.MkFirst(number));
            }
            // Append opens the file at its end, so stream.Length is the size before this write.
            using(Stream stream = File.Open(filepath, FileMode.Append, FileAccess.Write)) // Utworzy plik (bo go nie ma) i otworzy go do zapisu na samym końcu, więc się będzie dodawać elementy na sam koniec
            {
                using(BinaryWriter writer = new BinaryWriter(stream))
                {
                    long n=stream.Length;
                    // Any size that is not a multiple of ROW_SIZE means a broken row, and the
                    // program ends.
                    if(n%ROW_SIZE!=0)
                        Deb.die("niepoprawna długość pliku statystyk");
                    // The time comes as text and must parse as a long, or an exception reaches
                    // Run.
                    long time=long.Parse(sr.GetTime());
                    writer.Write(BitConverter.GetBytes(number), 0, 4); // Zrzutuj liczbę na bajty i zapisz
                    writer.Write(BitConverter.GetBytes((int)sr.GetM()), 0, 4); // Zrzutuj liczbę na bajty i zapisz
                    writer.Write(BitConverter.GetBytes((int)sr.GetL()), 0, 4); // Zrzutuj liczbę na bajty i zapisz
                    writer.Write(BitConverter.GetBytes(time), 0, 8); // Zrzutuj liczbę na bajty i zapisz
                }
            }
            return first;
        }

        /// <summary>
        /// Funkcja zwracając maksymalnie 40 wierszy zaczyna od miejsca last w pliku. W przypadku gdy last jest 
        ///większe niz aktualna liczba w pliku zwracane są najświeższe pliki. Zwracaność garantuje poprawność
        /// ostatniego wiersza a reszta może być zła ponieważ plik jest zapisywany asynchronicznie.
        /// </summary>
        /// <param name="last">numer statystyki </param>
        /// <param name="filepath">ścieżka do pliku</param>
        /// <returns></returns>
        public static List<Statistic_row> GetRows(int last, string filepath)
        {
            List<Statistic_row> rows = new List<Statistic_row>();
            if (!File.Exists(filepath)){
                return rows;
            }
            using(Stream stream = File.Open(filepath, FileMode.Open, FileAccess.Read))
            {
                using(BinaryReader reader = new BinaryReader(stream, Encoding.ASCII))
                {
                    // An empty file gives an empty list.
                    if(reader.PeekChar()==-1)
                        return rows;
                    int firstNumber = reader.ReadInt32();
                    // The number in the first row is the base. Row r holds number base - 1 + r.
                    // For example, with base 10, last = 15 seeks to row 6, byte 120.
                    int beforeFirst = firstNumber - 1;

                    int r = last - beforeFirst;
                    // A last below the base starts from the first row, numbered from the base.
                    if (r<0){
                        r = 0;
                        last = beforeFirst;
                    }
                    stream.Seek(ROW_SIZE*r, SeekOrigin.Begin);

                    // At most 40 rows are returned. Numbers are given as last + i and are not read
                    // from the file.
                    for(int i=1; i<=40; i++)
                    {
                         if(reader.PeekChar() != -1)
                        { 
                            // The stored number is skipped.
                            reader.ReadInt32();
                            int m=reader.ReadInt32(); // Uwaga! Gdy plik jest uszkodzony (nie ma dokładnie 4 bajtów w pliku) wywali tą funkcję... Można dodać zabezpieczenie, chociaż raczej plik nie będzie podlegał uszkodzeniom, zakładając brak manipulacji, chyba że takowe będą (aby wyczyścić logi).
                            int l=reader.ReadInt32();
                            long time=reader.ReadInt64();
                            Statistic_row sr=Statistic_row.Mk(l, i+last, time.ToString(), m);
                            rows.Add(sr);
                        }
                    }
                }
            }
            return rows; // Zwróc listę w wyniku funkcji
        }
    }
}
