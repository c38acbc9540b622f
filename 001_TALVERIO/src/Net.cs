/*
 * Sends the dispatcher's post requests to the server and turns the replies into Commands. Run
 * takes each post ExtCommand from netQ, and sendRequest builds the address and body with
 * SendData2string and posts them through Common.post. When a reply comes back, it is converted
 * with string2RespData and enqueued on dispQ. After every post, whether or not it succeeded, Run
 * enqueues a second command carrying RespData.MkGet of the request's type and the login as
 * Common.post left it.
 */
using Calraro.PTD;
using Newtonsoft.Json.Linq;
using System;

namespace TALVERIO
{
    class Net
    {
        public Net() { }
        public static void Run(CommQueue<Command> dispQ, CommQueue<ExtCommand> netQ)
        {
            while (true)
            {
                var command = netQ.Dequeue();

                if (command.IsPost())
                {

                    // login is copied here and passed by ref, so any change Common.post makes to
                    // it reaches the follow-up command below.
                    var login = command.AsPost().GetLogin();
                    try
                    {
                        sendRequest(dispQ, command.AsPost().GetData(), ref login);
                    }
                    catch (Exception e)
                    {
                        Deb.print("błąd w module NET: " + e, "E");
                    }

                    // This follow-up is sent even when sendRequest threw or got no reply. It
                    // always comes after any response command, since both are enqueued from this
                    // thread.
                    dispQ.Enqueue(Command.MkPost(Commandpost.Mk(RespData.MkGet(command.AsPost().GetData().ToImm().Type), login)));
                }
                else
                {
                    Deb.die("ERROR w net jest nie właściwa komenta");
                }

                command = null;
            }
        }

        private static void sendRequest(CommQueue<Command> dispQ, SendData sendData, ref Login login)
        {
            String address;
            string body = SendData2string(sendData, out address);


            string response = Common.post(body, ref login, address);

            // A null reply sends no response command; the follow-up from Run is then the only
            // notice the dispatcher gets.
            if (response == null) return;

            RespData respData = string2RespData(response, sendData);
            dispQ.Enqueue(Command.MkPost(Commandpost.Mk(respData, login)));
        }
        /// <summary>
        /// Chooses the parser by the kind of request that was sent, since the reply text carries no
        /// type of its own. Requests whose reply holds nothing to keep end at the final MkNone.
        /// </summary>
        static private RespData string2RespData(string resp, SendData sendData)
        {
            if (sendData.IsSchedule())
            {
                return RespData.MkSchedule(Common.json2schedule(resp, sendData.AsSchedule().GetDate()));
            }
            else if (sendData.IsPing())
            {
                return RespData.MkNone();
            }
            else if (sendData.IsStatistic())
            {
                int count = 0;
                if (sendData.AsStatistic().IsInfo())
                {

                    // For an info request, a reply of "42" yields MkStatistics(42); text that is
                    // not an integer is only logged and falls through to MkNone.
                    if (int.TryParse(resp, out count))
                    {
                        Deb.print("wynik statystyk info: " + count);
                        return RespData.MkStatistics(count);

                    }
                    else
                    {
                        Deb.print("nie można sparsować odpowiedzi stats.php: " + resp);
                    }

                }
                else if (sendData.AsStatistic().IsAdd())
                {
                    Deb.print("odpowiedz na wysłanie statystyk: " + resp);
                }
                else
                {
                    Deb.die("nie znana akcja statystyk: " + sendData);
                }
            }
            else if (sendData.IsSetting())
            {
                Deb.print("odbieram zapytanie o ustawienia: " + sendData.AsSetting());
                if (sendData.AsSetting().IsTime())
                {
                    JObject reply = Newtonsoft.Json.Linq.JObject.Parse(resp);
                    if (reply == null)
                    {
                        Deb.die("nie znana odpowiedz ustawień: " + resp);
                    }
                    DateTime time;
                    // The timestamp is validated by parsing it as a DateTime, but it is the
                    // original string that gets passed on.
                    if (DateTime.TryParse(reply["ostatni_dostep"].ToString(), out time))
                    {
                        return RespData.MkSetting(RespDatasetting.MkTime(reply["ostatni_dostep"].ToString()));
                    }
                    else
                    {
                        Deb.die("nie znana odpowiedz ustawień: " + resp);
                    }
                }
                else if (sendData.AsSetting().IsGet())
                {
                    return RespData.MkSetting(RespDatasetting.MkSetting(Common.json2settings(resp)));
                }
                else
                    Deb.die("NET nie znany typ posta: " + sendData.AsSetting());
            }
            else
            {
                Deb.die("NET nie znany typ posta: " + sendData);
            }

            return RespData.MkNone();
        }

        /// <summary>
        /// Returns the form-style body, with each field prefixed by '&amp;', and sets address to
        /// the server-relative script the request goes to.
        /// </summary>
        private static String SendData2string(SendData sendData, out String address)
        {
            if (sendData.IsStatistic())
            {
                address = "json/stats.php";
                if (sendData.AsStatistic().IsInfo())
                    return "&action=info";
                else
                {
                    var rows = new JArray();
                    foreach (Statistic_row statistic in sendData.AsStatistic().AsAdd())
                    {
                        var row = new JObject();
                        row.Add("list_id", (int)statistic.GetL());
                        row.Add("material_id", (int)statistic.GetM());
                        row.Add("number", (int)statistic.GetNumber());
                        row.Add("timestamp", (string)statistic.GetTime());

                        rows.Add(row);
                    }
                    string body = rows.ToString();
                    // The JSON array is URI-escaped so that it survives inside the body; for
                    // example, spaces in the serialized rows become %20.
                    body = "&action=add&data=" + Uri.EscapeUriString(body);
                    return body;
                }
            }
            else if (sendData.IsSchedule())
            {
                address = "harmonogram.php";
                // Without an earlier time the request carries this fixed placeholder, giving a
                // body such as "&date=<date>&time=00-00-00 00:00:00".
                string time = "00-00-00 00:00:00";
                if (sendData.AsSchedule().GetTime().IsOld())
                    time = sendData.AsSchedule().GetTime().AsOld();
                return "&date=" + sendData.AsSchedule().GetDate() + "&time=" + time;
            }
            else if (sendData.IsPing())
            {
                address = "json/count_active.php";
                // A ping posts an empty body, so only the address matters.
                return "";
            }
            else if (sendData.IsSetting())
            {
                Deb.print("wysyłam zapytanie o ustawienia: " + sendData.AsSetting());
                address = "json/get_player_settings.php";
                if (sendData.AsSetting().IsTime())
                {
                    return "&action=timestamp";
                }
                else if (sendData.AsSetting().IsGet())
                {
                    return "&action=get";
                }

                else
                    Deb.die("nie znany typ posta ustawień: " + sendData.AsSetting());
            }

            else
            {
                Deb.die("nie znany dodatkowy typ dla posta: " + sendData);
            }

            // These assignments satisfy C#'s definite-assignment rule for the branches that call
            // Deb.die and then fall out of the if chain.
            address = "";
            return "";
        }



    }
}
