using System;
using System.ComponentModel;
using System.Windows.Forms;
using Calraro.PTD;

namespace TALVERIO
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Used with BeginInvoke to move an external command onto the GUI thread.
        /// </summary>
        public delegate void MainFormDeleg(ExtCommand ext);

        CommQueue<Command> dispQ;

        Background background;
        Servers servers;

        /// <summary>
        /// To jest główna forma programu. 
        /// </summary>
        /// <param name="Q"> Komunikacja z modułem nie GUI </param>
        public MainForm(CommQueue<Command> Q)
        {
            dispQ = Q;
            InitializeComponent();
            // Both windows are created once and reused for every later command.
            servers = new Servers(dispQ);
            background = new Background();
        }

        /// <summary>
        /// Przetwarza wszystkie komendy od głównego procesu nie obsługujące GUI,
        /// komenda poprzez delegate wykonywana musi być w głównej pętli.
        /// </summary>
        /// <param name="command"> komendy GUI wykonywana w głównym wątku GUI </param>
        public void executeExtCommand(ExtCommand command)
        {
            // Every caller must be off the GUI thread. A call from the GUI thread itself ends the
            // program.
            if (this.InvokeRequired)
            {
                // BeginInvoke does not wait, so the caller's thread is not blocked by the GUI.
                this.BeginInvoke(new MainFormDeleg(mainFormDelegFunction),  command);
            }
            else
                Deb.die("InvokeRequired było false");
        }

        /// <summary>
        /// Ta funkcja jest odpalana z głównego wątku.
        /// </summary>
        /// <param name="extCommand"> komenda do wykonania </param>
        private void mainFormDelegFunction(ExtCommand extCommand)
        {
            try
            {
                // Only form commands are expected here. Any exception, including a wrong variant,
                // ends the program below.
                ExtCommandform formCommand = extCommand.AsForm();

                if (formCommand.IsAudio())
                {
                    AudioMixerHelper.SetVolume(formCommand.AsAudio());
                }
                else
                    if (formCommand.IsBackgroud())
                    {
                        background.Show();
                        // Full-screen size comes from the command, with the origin at the top-left
                        // of the screen.
                        background.SetBounds(0, 0, formCommand.AsBackgroud().GetX(), formCommand.AsBackgroud().GetY());
                        // Both buttons start disabled in the designer and stay off until the
                        // background has been set up.
                        button1.Enabled = true;
                        button2.Enabled = true;
                    }
                    else if (formCommand.IsLogin())
                    {
                        servers.setLogin(formCommand.AsLogin());
                        // Re-enables the button that button2_Click turned off. ShowDialog blocks
                        // until the server list is closed.
                        button2.Enabled = true;
                        servers.ShowDialog();
                    }
                    else
                        Deb.die("nie znana komenda w talverio.mainform:" + formCommand);
            }
            catch (Exception exc)
            {
                Deb.die("błąd w Form: " + exc);
            }
        }

        /// <summary>
        /// Ustawienia wybrania pliku z komputerem jako źródłem dla aktualizacji 
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            openFileDialog1.ShowDialog();
        }

        /// <summary>
        /// Po wywołanie aktualizacji z komputera
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void openFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            // Only the chosen path is queued. The worker side does the loading.
            dispQ.Enqueue(Command.MkForm(Commandform.MkOffline(openFileDialog1.FileName)));
            Deb.print("wybrano aktualizacje: " + openFileDialog1.FileName);
        }

        /// <summary>
        /// Pobranue listy serwerów
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button2_Click(object sender, EventArgs e)
        {

            // Disabled until the login reply arrives, so repeated clicks cannot queue several
            // requests.
            button2.Enabled = false;
            dispQ.Enqueue(Command.MkForm(Commandform.MkGetLogin()));
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Można uruchomić tylko raz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Asks the worker to save the state before the window goes away.
            dispQ.Enqueue(Command.MkForm(Commandform.MkClosing(0)));
        }
    }
}
