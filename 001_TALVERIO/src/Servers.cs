using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calraro.PTD;

namespace TALVERIO
{
    public partial class Servers : Form
    {
        CommQueue<Command> dispQ;

        Login login;

        /// <summary>
        /// Lista serwerów z ustawień: adres i liczba nieudanych połączeń.
        /// </summary>
        /// <param name="Q"> Komunikacja z modułem nie GUI </param>
        public Servers(CommQueue<Command> Q)
        {
            dispQ = Q;
            InitializeComponent();
        }

        /// <summary>
        /// Wypełnia listę serwerami loginu; liczba błędów jest tylko do odczytu.
        /// </summary>
        public void setLogin(Login l)
        {
            login = l;
            dataGridView1.Rows.Clear();
            Login_servers servers = l.GetServers();
            for (int i = 0; i < servers.Length; i++)
            {
                dataGridView1.Rows.Add((string)servers[i].GetUrl(), (int)servers[i].GetCount());
            }
        }

        /// <summary>
        /// Zapisuje zmienioną listę adresów jako nowy login ustawień.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            var addresses = new List<Address>();
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                var url = Convert.ToString(row.Cells[0].Value).Trim();
                if (row.IsNewRow || url.Length == 0) continue;
                var count = row.Cells[1].Value == null ? 0 : Convert.ToInt32(row.Cells[1].Value);
                addresses.Add(Address.Mk(count, url));
            }
            dispQ.Enqueue(Command.MkForm(Commandform.MkSetLogin(login.SetServers(Login_servers.Mk(addresses.ToArray())))));
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
