using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ChurchManager.Library;
using ChurchWebServiceOldLibary;
using ChurchWebServiceOldLibary.ServiceReference_CMS_Auth_M8;

namespace ChurchManager.ViewWindow
{
	/// <summary>
	/// MainFrameWindow.xaml에 대한 상호 작용 논리
	/// </summary>
    public partial class MainFrameWindow : DevExpress.Xpf.Ribbon.DXRibbonWindow
    {
        // 메뉴 권한정보
        internal Dictionary<String, App_MenuLink> App_MenuLinkDic;

        // 페이지
        internal ChurchManager.ViewWindow.Pages.AppMainPage page_1001;
        internal ChurchManager.ViewWindow.Pages._1104_Christ_Acc_Config page_1104;
        internal ChurchManager.ViewWindow.Pages._1001_Christ_Manage page_1101;
        internal ChurchManager.ViewWindow.Pages._100201_Christ_Attendance_Y18 page_110201;
        internal ChurchManager.ViewWindow.Pages.ChristAttendanceList page_110502;
        internal ChurchManager.ViewWindow.Pages._100203_Christ_Attendance page_110503;
        internal ChurchManager.ViewWindow.Pages._100204_Christ_Attendance_Config page_110504;
        internal ChurchManager.ViewWindow.Pages._1003_Christ_Worship page_1103;
        internal ChurchManager.ViewWindow.Pages._1201_Finance_Income_Offering page_1201;
        internal ChurchManager.ViewWindow.Pages._1202_Finance_Income_Nomal page_1202;
        internal ChurchManager.ViewWindow.Pages._1203_Finance_Outcome page_1203;
        internal ChurchManager.ViewWindow.Pages._1321_DonorList_Offering page_1204;
        internal ChurchManager.ViewWindow.Pages._1205_Finance_Acc_Config page_1205;
        internal ChurchManager.ViewWindow.Pages._1310_Status_Christ page_1301;
        internal ChurchManager.ViewWindow.Pages._1302_Report_IncomExpense page_1302;
        internal ChurchManager.ViewWindow.Pages._1204_Finance_Budget page_1303;
        internal ChurchManager.ViewWindow.Pages._1304_OutcomeList page_1304;
        internal ChurchManager.ViewWindow.Pages._1305_OfferingList page_1305;
        internal ChurchManager.ViewWindow.Pages._1306_ImportList page_1306;
        internal ChurchManager.ViewWindow.Pages._1307_Prn_Out_Income page_1307;
        internal ChurchManager.ViewWindow.Pages.ExpensesSummaryPage page_1308;
        internal ChurchManager.ViewWindow.Pages.PrintOutConditions page_1309;
        internal ChurchManager.ViewWindow.Pages.FinanceCdvReportPage page_1311;
        internal ChurchManager.ViewWindow.Pages._1312_Prn_Out_Expose_CDV page_1312;
        internal ChurchManager.ViewWindow.Pages._1410_Message_Frame page_1410;
        internal ChurchManager.ViewWindow.Pages._1502_Config_Sysetm page_1502;
        internal ChurchManager.ViewWindow.Pages._1503_Config_Frame_Setup page_1503;


        //---------------------
        // CMS-2 - Lite

        internal bool[] ucms_lite_Set_Limit_Free(bool? arg_OpenIs_ShowDialog, int arg_Christ_Cnt, long argImport_MaxAmount)
        {
            bool[] _return = new bool[2] { false, false };

            if (arg_Christ_Cnt > 101)
            {
                _return[0] = true;
            }

            if (argImport_MaxAmount > 50000000)
            {   // 5천만
                _return[1] = true;
            }
            return _return;
        }


        //---------------------
        // CMS-2 - Lite

        internal Hashtable mSystem_DB_User_M8_Certi_CheckUp( ref Auth_LiteM8_Certification _Lite_Certi_Version)
        {
            Hashtable _return = new Hashtable();
            _return.Add("error", false);
            _return.Add("message", "");
            _return.Add("code", 0);

            WcfService_CMS_M8 cli = new WcfService_CMS_M8();

            try
            {
                if (cli._proxy.State != System.ServiceModel.CommunicationState.Opened)
                {
                    cli._proxy.Open();
                }

                CMS_Auth_Info cmd = cli._proxy.NewClass_CMS_Auth_Info();
                CMS_Auth_Info parm = cli._proxy.NewClass_CMS_Auth_Info();

                parm._Auth_Id = App.customerID;

                cmd = cli._proxy.CMS_Auth_Info(parm);


                if (cli._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    cli._proxy.Close();
                }



                if (!cmd.process_Result._ResultComplate)
                {
                    string _err = "";
                    if (cmd.process_Result._ResultCode.ToString() == "-2006")
                    {
                        _err = "\n가입된 회원이 아닙니다. 올바른 회원ID를 사용하여 주세요.\n\n";
                    }

                    throw new Exception(_err);
                }



                _Lite_Certi_Version._mInit_Data();

                _Lite_Certi_Version.u_id = cmd._Auth_User_Table["C_EMAIL"].ToString();
                _Lite_Certi_Version.p_code = cmd._Auth_User_Table["C_VERSION_CODE"].ToString();
                _Lite_Certi_Version.p_num = cmd._Auth_User_Table["C_INFO_VERSION_NUM"].ToString();
                _Lite_Certi_Version.p_denied = bool.Parse(cmd._Auth_User_Table["C_IS_DENIED"].ToString());

                DateTime? dateTarget = cmd._Auth_User_Table["C_EX_DATE_S"] as DateTime?;
                DateTime? dateTarget1 = cmd._Auth_User_Table["C_EX_DATE_E"] as DateTime?;

                if (dateTarget.HasValue == false)
                {
                    _Lite_Certi_Version.p_ex_date_s = DateTime.Parse(cmd._Auth_User_Table["C_EX_DATE_S"].ToString());
                }
                else
                {
                    _Lite_Certi_Version.p_ex_date_s = dateTarget.Value;
                }

                if (dateTarget1.HasValue == false)
                {
                    _Lite_Certi_Version.p_ex_date_e = DateTime.Parse(cmd._Auth_User_Table["C_EX_DATE_E"].ToString());
                }
                else
                {
                    _Lite_Certi_Version.p_ex_date_e = dateTarget1.Value;
                }

                _Lite_Certi_Version.p_remaining_day = int.Parse(cmd._Auth_User_Table["C_REMAINING_DAY"].ToString());
                _Lite_Certi_Version.s_res_date = cmd.process_Result._ResultDateTime;

                if (cmd._Auth_User_Table["C_VERSION_MODFY_DATE"] != null && cmd._Auth_User_Table["C_VERSION_MODFY_DATE"] != DBNull.Value)
                {
                    _Lite_Certi_Version.u_version_up_date = DateTime.Parse(cmd._Auth_User_Table["C_VERSION_MODFY_DATE"].ToString());
                }
                else
                {
                    _Lite_Certi_Version.u_version_up_date = null;
                }
                if (cmd._Auth_User_Table["C_UNIQUE_ID"] != null && cmd._Auth_User_Table["C_UNIQUE_ID"] != DBNull.Value)
                {
                    _Lite_Certi_Version.u_uid = cmd._Auth_User_Table["C_UNIQUE_ID"].ToString();
                }
                else
                {
                    _Lite_Certi_Version.u_uid = "";
                }
                if (cmd._Auth_User_Table["C_UNIQUE_PC"] != null && cmd._Auth_User_Table["C_UNIQUE_PC"] != DBNull.Value)
                {
                    _Lite_Certi_Version.u_pc = cmd._Auth_User_Table["C_UNIQUE_PC"].ToString();
                }
                else
                {
                    _Lite_Certi_Version.u_pc = "";
                }
                if (cmd._Auth_User_Table["C_UNIQUE_SN"] != null && cmd._Auth_User_Table["C_UNIQUE_SN"] != DBNull.Value)
                {
                    _Lite_Certi_Version.u_sn = cmd._Auth_User_Table["C_UNIQUE_SN"].ToString();
                }
                else
                {
                    _Lite_Certi_Version.u_sn = "";
                }
                if (_Lite_Certi_Version.u_uid == "")
                {
                    _Lite_Certi_Version.u_uid = App.ThisVersionUid;
                }

                App.dbCmdHelper.auth_LiteM8_Certi_Update(_Lite_Certi_Version);

               
                // 버전 판단
                try
                {
                    App.ThisVersion = (SystemVersion)Enum.Parse(typeof(SystemVersion), _Lite_Certi_Version.p_code);
                }
                catch (Exception e0)
                {
                    throw new Exception("버전을 선택할수 없습니다. 올바른 버전을 선택하여 주세요.\n" + e0.Message);
                }

                // 보안문자 판단
                App.customerCanUsed = !(bool)_Lite_Certi_Version.p_denied;
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                _return["error"] = true;
                _return["message"] = "인증서버에 접속할수 없습니다.\n인터넷 연결 상태를 확인하여 주세요.\n\n" + e.TargetSite.Name;
                _return["con"] = -200;
            }
            catch (Exception e)
            {
                _return["error"] = true;
                _return["message"] = e.Message.ToString();
                _return["con"] = -100;
            }
            finally
            {
                if (cli._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    cli._proxy.Close();
                }
            }


            return _return;
        }


        private Hashtable mSystem_DB_User_M8_login_log(int argCntChrist, long argMaxImport, bool argLogInOut, string arg_pc, string arg_sn )
        {
            Hashtable _return = new Hashtable();
            _return.Add("error", false);
            _return.Add("message", "");
            _return.Add("code", 0);

            WcfService_CMS_M8 cli = new WcfService_CMS_M8();

            try
            {
                if (cli._proxy.State != System.ServiceModel.CommunicationState.Opened)
                {
                    cli._proxy.Open();
                }

                CMS_Auth_Log_Info cmd = cli._proxy.NewClass_CMS_Auth_Log_Info();
                CMS_Auth_Log_Info parm = cli._proxy.NewClass_CMS_Auth_Log_Info();

                parm._Auth_Check_LoginOut = true;
                parm._Auth_Check_Table["C_EMAIL"] = App.customerID;
                parm._Auth_Check_Table["C_PASSWD"] = "";
                parm._Auth_Check_Table["C_IP"] = CommUtility.fGet_LocalIP();

                parm._Auth_Check_Table["C_INFO_CHRIST_CNT"] = argCntChrist;
                parm._Auth_Check_Table["C_INFO_IMPORT_MAX"] = argMaxImport;
                parm._Auth_Check_Table["C_INFO_VERSION"] = App.ThisVersionCode;
                parm._Auth_Check_Table["C_INFO_VERSION_NUM"] = App.ThisVersionNo;

                parm._Auth_Check_Table["C_VERSION_CODE"] = App.ThisVersion.ToString();
                if (string.IsNullOrWhiteSpace(arg_pc))
                {
                    parm._Auth_Check_Table["C_UNIQUE_PC"] = "";
                }
                else
                {
                    parm._Auth_Check_Table["C_UNIQUE_PC"] = arg_pc;
                }

                parm._Auth_Check_Table["C_UNIQUE_ID"] = App.ThisVersionUid;
                if (string.IsNullOrWhiteSpace(arg_sn))
                {
                    parm._Auth_Check_Table["C_UNIQUE_SN"] = "";
                }
                else
                {
                    parm._Auth_Check_Table["C_UNIQUE_SN"] = arg_sn;
                }
                

                cmd = cli._proxy.CMS_Auth_Login_Out(parm);
             

                if (cli._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    cli._proxy.Close();
                }

                if (!cmd.process_Result._ResultComplate)
                {
                    throw new Exception(cmd.process_Result._ResultCode.ToString() + " " + cmd.process_Result._ResultMessage);
                }

            }
            catch (System.ServiceModel.CommunicationException e)
            {
                _return["error"] = true;
                _return["message"] = "인증서버에 접속할수 없습니다.\n인터넷 연결 상태를 확인하여 주세요.\n\n" + e.TargetSite.Name;
                _return["con"] = -200;
            }
            catch (Exception e)
            {
                _return["error"] = true;
                _return["message"] = e.Message.ToString();
                _return["con"] = -100;
            }
            finally
            {
                if (cli._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    cli._proxy.Close();
                }
            }


            return _return;
        }


        internal Hashtable mSystem_DB_NetworkConnectInfo_Select()
        {
            Hashtable _return = new Hashtable();
            _return.Add("error", false);
            _return.Add("message", "");
            _return.Add("code", 0);

            WcfService_CMS_M8 cli = new WcfService_CMS_M8();

            try
            {
                if (cli._proxy.State != System.ServiceModel.CommunicationState.Opened)
                {
                    cli._proxy.Open();
                }

                CMS2_Auth_NetConnectInfo cmd = cli._proxy.NewClass_CMS2_Auth_NetConnectInfo();
                CMS2_Auth_NetConnectInfo parm = cli._proxy.NewClass_CMS2_Auth_NetConnectInfo();

                parm._Auth_Id = App.customerID;

                cmd = cli._proxy.CMS2_Auth_NetConnectInfo_Select( parm );


                if (cli._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    cli._proxy.Close();
                }



                if (!cmd.process_Result._ResultComplate)
                {
                    throw new Exception("잘못된 요청입니다.\n" + cmd.process_Result._ResultCode.ToString() + " " + cmd.process_Result._ResultMessage);
                }

                // key
                string pKey = "YOUR_NET_CONNECT_INFO_KEY";

                SystemDbConnectorInfomation c =  new SystemDbConnectorInfomation();
                c.IsRemoteConnect = true;
                c.strDesKey = CommUtility.AES_Decrypt128(cmd._ConnectInfo["C_NET_KEY"].ToString(), pKey);
                if (string.IsNullOrWhiteSpace(c.strDesKey))
                {
                    c.strDesKey = "";
                }
                c.strDbSourceIP = CommUtility.AES_Decrypt128(cmd._ConnectInfo["C_NET_IP"].ToString(), pKey);


                int _port = 3050;
                int.TryParse(CommUtility.AES_Decrypt128(cmd._ConnectInfo["C_NET_PORT"].ToString(), pKey), out _port);
                c.strPort = _port;
                c.strDbDbName = CommUtility.AES_Decrypt128(cmd._ConnectInfo["C_NET_DB"].ToString(), pKey);
                c.strDbID = CommUtility.AES_Decrypt128(cmd._ConnectInfo["C_NET_ID"].ToString(), pKey);
                c.strDbPwd = CommUtility.AES_Decrypt128(cmd._ConnectInfo["C_NET_PASS"].ToString(), pKey);
                
                string p_str_cnt = CommUtility.AES_Decrypt128(cmd._ConnectInfo["C_NET_USER"].ToString(), pKey);
                int p_num_cnt = 0;
                int.TryParse(p_str_cnt, out p_num_cnt);
                c.limitedUser = p_num_cnt;
                App.MaxConnectUserNo = p_num_cnt;

                c.strUserID = cmd._ConnectInfo["C_EMAIL"].ToString();


                DbCmdHelper_CodeDefine cmdHelper = new DbCmdHelper_CodeDefine(App.dbConnectLocalDataHelper);
                cmdHelper.fSystem_Db_ConnectionInfo_Update(c);
            }
            catch (System.ServiceModel.CommunicationException e)
            {
                _return["error"] = true;
                _return["message"] = "인증서버에 접속할수 없습니다.\n인터넷 연결 상태를 확인하여 주세요.\n\n" + e.GetType().ToString();
                _return["con"] = -200;
            }
            catch (Exception e)
            {
                _return["error"] = true;
                _return["message"] = e.Message.ToString();
                _return["con"] = -100;
            }
            finally
            {
                if (cli._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    cli._proxy.Close();
                }
            }


            return _return;
        }




        private bool mSystem_Connect_Check()
        {
            bool isRetry = true;

            do
            {
                SystemDbConnectionDataCheck dataCheck = App.dbConnectDataHelper.fbConnectInfoCheck(DataServerType.FbNetwork);

                if (dataCheck.isComplate == false)
                {
                    MessageBox.Show("\n" + dataCheck.errorString, "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    if (App.IsSystemShutdown)
                    {
                        return false;
                    }
                }
                else
                {
                    SystemDbConnectionTestInfo _con = App.dbCmdHelper.mSystem_Db_IsConnection();

                    if (!_con.isConnected)
                    {
                        MessageBox.Show("\n" + _con.strConnectedError, "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        if (App.IsSystemShutdown)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        isRetry = false;
                    }
                }


                if (!isRetry)
                {
                    dataCheck = App.dbConnectDataHelper.fbConnectInfoCheck(DataServerType.FbNetwork);

                    if (dataCheck.isComplate == false)
                    {
                        isRetry = true;
                    }
                    else
                    {
                        SystemDbConnectionTestInfo _con = App.dbCmdHelper.mSystem_Db_IsConnection();

                        if (!_con.isConnected)
                        {
                            isRetry = true;
                        }
                    }
                }


            } while (isRetry);


            return isRetry;
        }


        protected internal void mSystem_Connect_Shutdown(int argErrorCode)
        {
            App.ThisDeEnd = false;
            App.ThisReStart = true;

            if (argErrorCode == 335544472)
            {
                MessageBox.Show("DB서버 접속 정보가 맞지 않습니다. \n네트워크 재설정을 하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else if (argErrorCode == 335544721)
            {
                MessageBox.Show("DB와의 접속이 끊어저 프로그램이 종료됩니다.\n네트워크 재설정을 하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                MessageBox.Show("DB와의 접속이 끊어저 프로그램이 종료됩니다.\n네트워크 재설정을 하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }


            System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);


            CommUtility.f_App_Terminate_Exit();
        }





        //---------------------
        // 메뉴 설정

        private void mSystem_MenuLink_Init()
        {
            if (App_MenuLinkDic == null)
            {
                App_MenuLinkDic = new Dictionary<String, App_MenuLink>();
            }
            else
            {
                App_MenuLinkDic.Clear();
            }

            // 메뉴 연결 처리
            App_MenuLinkDic.Add("11", new App_MenuLink(radioButton_Top_11_Christ, 11, true, 1101, true));
            App_MenuLinkDic.Add("12", new App_MenuLink(radioButton_Top_12_Finance, 12, true, 1201, true));
            App_MenuLinkDic.Add("13", new App_MenuLink(radioButton_Top_13_Administrative, 13, true, 1301, true));
            App_MenuLinkDic.Add("14", new App_MenuLink(radioButton_Top_14_Message, 14, true, 1401, true));
            App_MenuLinkDic.Add("15", new App_MenuLink(radioButton_Top_15_Config, 15, true, 1502, true));


            App_MenuLinkDic.Add("1101", new App_MenuLink(radio_1101,1101, true, 0, true));
            App_MenuLinkDic.Add("1102", new App_MenuLink(radio_1102, 1102, true, 0, true));
            App_MenuLinkDic.Add("1103", new App_MenuLink(radio_1103, 1103, true, 0, true));


            App_MenuLinkDic.Add("1201", new App_MenuLink(radio_1201,1201, true, 0, true));
            App_MenuLinkDic.Add("1202", new App_MenuLink(radio_1202, 1202, true, 0, true));
            App_MenuLinkDic.Add("1203", new App_MenuLink(radio_1203, 1203, true, 0, true));
            App_MenuLinkDic.Add("120101", new App_MenuLink(null, 120101, true, 0, true));
            App_MenuLinkDic.Add("120102", new App_MenuLink(null, 120102, true, 0, true));


            App_MenuLinkDic.Add("1501", new App_MenuLink(radio_1501, 1501, true, 0, true));
            App_MenuLinkDic.Add("1502", new App_MenuLink(radio_1502, 1502, true, 0, true));

            App_MenuLinkDic.Add("150201", new App_MenuLink(null, 150201, true, 0, true));
            App_MenuLinkDic.Add("150202", new App_MenuLink(null, 150201, true, 0, true));
            App_MenuLinkDic.Add("150203", new App_MenuLink(null, 150201, true, 0, true));
        }



        protected internal bool mSystem_Permission_Init()
        {
            if (string.IsNullOrWhiteSpace(App.MemberLogin_ID))
            {
                throw new Exception("[-7210] 로그인한 관리자 정보가 없습니다.");
            }
            if (App_MenuLinkDic == null || App_MenuLinkDic.Count < 1)
            {
                throw new Exception("[-7120] 접근권한 데이터가 없습니다.");
            }
            // 시스템 관리
            App_MenuLinkDic["150203"].contents_IsEnable = false;
            App_MenuLinkDic["150203"].contents_IsVisible = Visibility.Collapsed;

            if (App.IsMemberLogin_S_Admin)
            {
                // 슈퍼관리자

                App_MenuLinkDic["15"].menu_sub_num = 1502;
                return true;
            }

            if (!App.IsMemberLogin_S_Admin)
            {
                // 일반관리자

                App_MenuLinkDic["11"].IsEnabled = false;
                App_MenuLinkDic["12"].IsEnabled = false;
                App_MenuLinkDic["13"].IsEnabled = false;
                App_MenuLinkDic["14"].IsEnabled = false;
                App_MenuLinkDic["15"].IsEnabled = false;
                App_MenuLinkDic["15"].menu_sub_num = 1501;


                App_MenuLinkDic["1501"].IsEnabled = false;
                App_MenuLinkDic["1502"].IsEnabled = false;
            }


            // 권한정보를 불러들인다.
            ChurchManager.Library.DbCmdHelper_Manager cmdHelper = new Library.DbCmdHelper_Manager(App.dbCmdHelper.DbConDataHelper);
            ChurchManager.Library.DsManager ds = new Library.DsManager();
            DataRow _rows = ds.ADMIN_MEMBER.NewRow();
            ds.ADMIN_MEMBER.Rows.Add(_rows);
            int cnt;

            try
            {
                cnt = -1;
                cnt = cmdHelper.fManager_Select(_rows, App.MemberLogin_ID);

                if (cnt < 1)
                {
                    throw new Exception("-56800 권한 없음");
                }
            }
            catch (Exception e)
            {
                throw e;
            }


            // 권한을 가져오는 작업
            App_MenuLinkDic["11"].IsEnabled = _rows["11"] as bool? == true;
            App_MenuLinkDic["12"].IsEnabled = _rows["12"] as bool? == true;
            App_MenuLinkDic["13"].IsEnabled = _rows["13"] as bool? == true;
            App_MenuLinkDic["14"].IsEnabled = _rows["14"] as bool? == true;
            App_MenuLinkDic["15"].IsEnabled = _rows["15"] as bool? == true;
            App_MenuLinkDic["1101"].IsEnabled = _rows["1101"] as bool? == true;
            App_MenuLinkDic["1102"].IsEnabled = _rows["1102"] as bool? == true;
            App_MenuLinkDic["1103"].IsEnabled = _rows["1103"] as bool? == true;
            App_MenuLinkDic["1201"].IsEnabled = _rows["1201"] as bool? == true;
            App_MenuLinkDic["1202"].IsEnabled = _rows["1202"] as bool? == true;
            App_MenuLinkDic["1203"].IsEnabled = _rows["1203"] as bool? == true;
            App_MenuLinkDic["1501"].IsEnabled = _rows["1501"] as bool? == true;



            App_MenuLinkDic["11"].menu_sub_num = 0;
            if (App_MenuLinkDic["1101"].IsEnabled)
            {
                App_MenuLinkDic["11"].menu_sub_num = 1101;
            }else if (App_MenuLinkDic["1102"].IsEnabled)
            {
                App_MenuLinkDic["11"].menu_sub_num = 1102;
            }
            else if (App_MenuLinkDic["1103"].IsEnabled)
            {
                App_MenuLinkDic["11"].menu_sub_num = 1103;
            }


            App_MenuLinkDic["12"].menu_sub_num = 0;
            if (App_MenuLinkDic["1201"].IsEnabled)
            {
                App_MenuLinkDic["12"].menu_sub_num = 1201;
            }
            else if (App_MenuLinkDic["1202"].IsEnabled)
            {
                App_MenuLinkDic["12"].menu_sub_num = 1202;
            }
            else if (App_MenuLinkDic["1203"].IsEnabled)
            {
                App_MenuLinkDic["12"].menu_sub_num = 1203;
            }
          

            return true;
        }


        //**************************************************
        // 실행중인 프로그램 확인
        //********************************************************************
        private bool umcs_IsRuning()
        {
            System.Threading.Thread.Sleep(3000);

            try
            {
                System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                System.Diagnostics.Process[] processList = System.Diagnostics.Process.GetProcesses();

                foreach (System.Diagnostics.Process process in processList)
                {
                    if (process.ProcessName == currentProcess.ProcessName && process.Id != currentProcess.Id)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }


        //**************************************************
        // 버전 업데이트 확인
        //********************************************************************
        private bool ucms_isUpdate()
        {
            try
            {
                string pUpdateUrl = "http://cmsupdate.product.example/deploy/update/CMS2UpdateInfo.xml";
                string pLocalFile = System.IO.Directory.GetCurrentDirectory() + @"\ApplicationInfo.xml";
                string pServerVersion = "";

                System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
                readerSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;

                System.Xml.Linq.XDocument xmlDoc;
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(pUpdateUrl, readerSettings))
                {
                    xmlDoc = System.Xml.Linq.XDocument.Load(reader);
                }

                foreach (System.Xml.Linq.XElement item in xmlDoc.Element("ApplicationInfo").Element("AppInfo").Elements())
                {
                    if (item.Name.ToString().Trim() == "version")
                    {
                        pServerVersion = item.Value.ToString().Trim();
                        break;
                    }
                }

                if (!string.IsNullOrWhiteSpace(pServerVersion))
                {
                    decimal serverVersionNo = 0;
                    decimal.TryParse(pServerVersion, out serverVersionNo);

                    decimal localVersionNo = 0;
                    decimal.TryParse(App.ThisVersionNo.ToString(), out localVersionNo);

                    if (localVersionNo < serverVersionNo)
                    {
                        xmlDoc.Save(pLocalFile, System.Xml.Linq.SaveOptions.None);
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }

            return false;
        }


        internal string setpage_attend = "";


        //**************************************************
        // 메인프레임생성자 
        //**************************************************
        public MainFrameWindow()
        {
                this.WindowState = System.Windows.WindowState.Normal;
                this.Visibility = System.Windows.Visibility.Collapsed;
                InitializeComponent();

            try
            {
                DxMainFrameWindow_Initialized();
            }
            catch (System.Exception err)
            {
                MessageBox.Show("프로그램 실행중 오류가 발생하였습니다.\n오류가 계속되면, \n아래 내용을 캡처하여 고객센터에 문의 하여주세요.\n\n프로그램이 종료됩니다." + err.Message, "[에러]", MessageBoxButton.OK, MessageBoxImage.Hand);


                App.ThisDeEnd = true;
                CommUtility.f_App_Terminate_Shutdown();
            }

        }



        //**************************************************
        // Window Event
        //********************************************************************
        private void ChangeSize(double width, double height)
        {
        }

        //**************************************************
        // MainFrameWindow_SizeChanged
        //********************************************************************
        private void DxMainFrameWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }


        //**************************************************
        // MainFrameWindow_Loaded
        //********************************************************************
        private void DxMainFrameWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.IsSystemShutdown == true)
            {
                return;
            }

            switch (App.ThisVersion)
            {
                case SystemVersion.CMS2DEMO:
                case SystemVersion.Lite:
                    App.ThisVersionTitle = "CMS-2 LD 데모";
                    break;
                case SystemVersion.CMS2FREE:
                    App.ThisVersionTitle = "CMS-2 LF 무료";
                    break;
                case SystemVersion.CMS2LM:
                    App.ThisVersionTitle = "CMS-2 LM 라이센스(이전형)";
                    break;
                case SystemVersion.CMS2LP:
                    App.ThisVersionTitle = "CMS-2 LP 라이센스";
                    break;
                case SystemVersion.CMS2NTA:
                    App.ThisVersionTitle = "CMS-2 NTA 통합관리자 ";
                    break;
                case SystemVersion.CMS2NTG:
                    App.ThisVersionTitle = "CMS-2 NTG 다중관리자";
                    break;
                case SystemVersion.NONE:
                default:
                    App.ThisVersionTitle = "CMS-2 교회관리시스템";
                    break;
            }

            this.text_Foo_Account_ID.Visibility = System.Windows.Visibility.Visible;
            this.text_Foo_Account_ID.Text = string.Format(App.ThisVersionTitle + " | " + App.customerID + "님 ");


            if (App.customerChurch.Length > 12)
            {
                this.textBlock_Church_Name.Text = App.customerChurch.Substring(0, 12).ToString().Trim();
            }
            else
            {
                this.textBlock_Church_Name.Text = App.customerChurch.Trim();
            }

            string _strDxTheme = ucms_dxTheme_Get_name();
            if (string.IsNullOrWhiteSpace(_strDxTheme))
            {
                _strDxTheme = "Office2013";
            }

            if (DevExpress.Xpf.Core.ThemeManager.GetThemeName(this) != _strDxTheme)
            {
                DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, _strDxTheme);
            }


            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
                {
                    this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                    // 윈도우 위치 조정 후 화면에 보여진다 
                    this.WindowState = System.Windows.WindowState.Maximized;
                    this.Visibility = Visibility.Visible;

                    // 메인 페이지 로딩
                    fn_Page_Navate("1301");
                }));


            // 조직예배 잠시 숨김
            this.radio_1410.IsEnabled = false;
            this.radio_1410.Visibility = Visibility.Collapsed;

            switch (App.customerID)
            {
                case "member01@mail.example":
                case "member02@mail.example":
                case "member03@mail.example":
                case "member04@mail.example":
                case "member05@mail.example":
                case "member06@mail.example":
                case "member07@mail.example":
                case "member08":
                case "member09":
                case "member10@mail.example":
                case "member11@mail.example":
                    this.radio_1410.IsEnabled = true;
                    this.radio_1410.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }


            App.ThisDeEnd = false;
        }




        //**************************************************
        // 윈도우 Init()
        //********************************************************************
        private void DxMainFrameWindow_Initialized()
        {
            App.ThisVersionDataDesign = "24.0126";   //데이터구조버전
            App.ThisVersionNo = "24.1022";  //버전번호
            App.ThisVersionCode = "CMS2";
            App.ThisVersion = SystemVersion.NONE;
            App.ThisDataServerType = DataServerType.None;

            App.IsMemberJoin = false;     // 사용자정보
            App.customerCanUsed = false;
            App.ThisBackupAutoIs = false;

            App.ThisDeEnd = true;



            // 먼저 실행중인 프로그램이 있는지 확인한다.
            bool _IsRunPropcess = umcs_IsRuning();
            if (_IsRunPropcess)
            {
                MessageBoxResult msgResult = MessageBox.Show("프로그램이 실행중 입니다.\n확인을 누르시면 두개의 프로그램이 동작할수 있으니 확인 바랍니다.", "", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.Yes);
                if (msgResult != System.Windows.MessageBoxResult.Yes)
                {
                    App.ThisDeEnd = true;
                    CommUtility.f_App_Terminate_Shutdown();
                    return;
                }
            }

            try
            {
                // 버젼 업 체크
                bool isUpdate = ucms_isUpdate();

                if (isUpdate)
                {
                    // 업그레이드 프로그램 실행
                    System.Diagnostics.Process.Start(System.IO.Directory.GetCurrentDirectory() + @"\CMS_AutoUpdater.exe");

                    App.ThisDeEnd = true;
                    System.Environment.Exit(0);
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                    this.Close();

                    return;

                }
            }
            catch (System.Exception)
            {
                MessageBox.Show("자동 업데이트를 실행할수 없습니다. 인터넷 상태를 확인하여 주세요.", " ", MessageBoxButton.OK, MessageBoxImage.Hand);
            }



            // FireBirdSql 버전을 설정한다.
            // 1. 버전을 확인한다.
            // 2. 환경을 설정한다.

            #region FirbirdSql 데이터베이스 사용 준비


            App.ThisDataServerType = DataServerType.FbEmbed;

            App.dbConnectDataHelper = new DbConnectorHelper(App.ThisDataServerType);
            App.dbCmdHelper = new DbCmdHelper(App.dbConnectDataHelper);

            App.dbConnectLocalDataHelper = new DbConnectorHelper(DataServerType.FbEmbed);
            App.dbCmdLocalHelper = new DbCmdHelper(App.dbConnectLocalDataHelper);

            WindowLoaded_FirebirdSql();

            #endregion



            #region - 회원정보 체크


            // 유저 정보확인
            mSystem_DB_User_Check_Udate();


            #region -- 회원가입 또는 존재여부 확인 

            if (App.IsMemberJoin == false || string.IsNullOrWhiteSpace(App.customerID.Trim()))
            {
                #region 회원가입모드

                {
                    ChurchManager.ViewWindow.Pages._2501_AppRegistration _win = new ViewWindow.Pages._2501_AppRegistration();
                    _win.ShowInTaskbar = true;
                    _win.ShowActivated = true;
                    _win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    _win.ShowDialog();

                }

                #endregion
            }


            if (App.IsMemberJoin == false || string.IsNullOrWhiteSpace(App.customerID.Trim()) )
            {
                App.ThisDeEnd = true;
                CommUtility.f_App_Terminate_Shutdown();
                return;
            }
            #endregion

            Auth_LiteM8_Certification _Lite_Certi_Version = new Auth_LiteM8_Certification();

            Hashtable checkup_Result = mSystem_DB_User_M8_Certi_CheckUp(ref _Lite_Certi_Version);

            //메뉴링크 클라스

            mSystem_MenuLink_Init();


            // 아직 인증정보 업데이트 전이다
            if (App.ThisVersion == SystemVersion.NONE)
            {
                string _code = "";
                _Lite_Certi_Version = App.dbCmdHelper.auth_LiteM8_Certi_Select(App.customerID);
                _code = _Lite_Certi_Version.p_code;

                if (SystemVersion.CMS2LP.ToString() == _code)
                {
                    App.ThisVersion = SystemVersion.CMS2LP;
                }
            }



            switch (App.ThisVersion)
            {
                case SystemVersion.Lite:
                case SystemVersion.CMS2DEMO:
                case SystemVersion.CMS2FREE:
                case SystemVersion.CMS2LP:
                case SystemVersion.CMS2LM:

                    if ((bool)checkup_Result["error"] == true)
                    {
                        // CLI에서 인증을 할수 없는 경우 ( 인터넷 연결 )

                        // 평생라이센스
                        if (App.ThisVersion == SystemVersion.CMS2LP)
                        {
                            _Lite_Certi_Version = App.dbCmdHelper.auth_LiteM8_Certi_Select(App.customerID);
                        }
                        else
                        {
                            _Lite_Certi_Version = null;
                        }
                    }


                    App.ThisDataServerType = DataServerType.FbEmbed;
                    App.dbConnectDataHelper = new DbConnectorHelper(App.ThisDataServerType);
                    App.dbCmdHelper = new DbCmdHelper(App.dbConnectDataHelper);


                    // 유저 정보확인
                    mSystem_DB_User_Check_Udate();


                    fn_WinEmbed_Login_Process(_Lite_Certi_Version, checkup_Result);
                    break;


                case SystemVersion.CMS2NTA:
                case SystemVersion.CMS2NTG:
                    #region 네트워크 서버접속을 위해 서버정보를 얻어온다.

                    try
                    {
                        Hashtable _return = mSystem_DB_NetworkConnectInfo_Select();

                        if ((bool)_return["error"] == true)
                        {
                            ChurchManager.ViewWindow.WinEmbed.notice._20170629_notice_NotConnect _Win = new ChurchManager.ViewWindow.WinEmbed.notice._20170629_notice_NotConnect();
                            _Win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                            _Win.Show();

                            MessageBox.Show("연결할수 없습니다. 프로그램이 종료 됩니다.\n고객센터에 연락하여 주세요.\n\n" + _return["message"].ToString(), "에러", MessageBoxButton.OK, MessageBoxImage.Hand);
                            App.ThisDeEnd = true;
                            CommUtility.f_App_Terminate_Shutdown();
                            return;
                        }
                        else
                        {
                            App.ThisDataServerType = DataServerType.FbNetwork;
                            App.dbConnectDataHelper = new DbConnectorHelper(App.ThisDataServerType);
                            App.dbCmdHelper = new DbCmdHelper(App.dbConnectDataHelper);
                        }
                    }
                    catch (Exception e)
                    {
                        ChurchManager.ViewWindow.WinEmbed.notice._20170629_notice_NotConnect _Win = new ChurchManager.ViewWindow.WinEmbed.notice._20170629_notice_NotConnect();
                        _Win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        _Win.Show();

                        MessageBox.Show("네트워크 접속정보가 잘못되었습니다.\n프로그램을 다시 시작하여 주세요.\n\n프로그램이 종료 됩니다.\n\n" + e.Message, "에러", MessageBoxButton.OK, MessageBoxImage.Hand);
                        App.ThisDeEnd = true;
                        CommUtility.f_App_Terminate_Shutdown();
                        return;
                    }

                    #endregion



                    WindowLoaded_FirebirdSql();

                    // 유저 정보확인
                    mSystem_DB_User_Check_Udate();


                    fn_Network_Login_Process(_Lite_Certi_Version, checkup_Result);
                    break;


                case SystemVersion.NONE:
                default:
                    MessageBox.Show("고객님이 사용하실수 없는 프로그램입니다.\n재 설치 후 가입(등록) 또는 데이터복원을 하여주세요.", "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Hand);
                    App.ThisDeEnd = true;
                    CommUtility.f_App_Terminate_Exit();
                    return;

            }

            
            #endregion
        }


        #region 임베디드 SQL 버전을 위한 로그인처리


        internal void fn_WinEmbed_Login_Process(Auth_LiteM8_Certification _Lite_Certi_Version, Hashtable certi_Checkup_Result)
        {
            // CMS-2 사용자 체크

            if (App.customerCanUsed == false)
            {
                // 보안문자 비신청
                ChurchManager.ViewWindow.WinEmbed.notice._20170630_notice_Block01 _Win1 = new ChurchManager.ViewWindow.WinEmbed.notice._20170630_notice_Block01();
                _Win1.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                _Win1.ShowDialog();


                App.ThisDeEnd = false;
                App.ThisReStart = false;
                CommUtility.f_App_Terminate_Exit();
                return;
            }

            // 서버에 접속한 사용자 정보를 확인하기 위해
            // 사용자가 만들어낸 데이터 구조정보를 수집한다.

            #region 1.데이터 수집 =  현재입력된 목회자수, 재정항목수

            int _ChristCount = 0;
            _ChristCount = App.dbCmdHelper.mChrist_MaxCount();

            ArrayList importMaxSum = App.dbCmdHelper.mFinance_Import_MaxSum_Year();

            #endregion

            mSystem_DB_User_M8_login_log(_ChristCount, (long)importMaxSum[3], true, CommUtility.UNIQUE_PC_NUMBER(), _Lite_Certi_Version == null ? "" : _Lite_Certi_Version.u_sn );

            #region 인증서버 접속 실패시 처리

            if (_Lite_Certi_Version == null || (bool)certi_Checkup_Result["error"] == true)
            {
                bool _isTerminate = false;
                string _errMessage = certi_Checkup_Result["message"].ToString();

                switch (App.ThisVersion)
                {
                    case SystemVersion.Lite:
                    case SystemVersion.CMS2DEMO:
                    case SystemVersion.CMS2FREE:
                        ChurchManager.ViewWindow.WinEmbed.notice._20170629_notice_NotConnect _winNotConnect = new ChurchManager.ViewWindow.WinEmbed.notice._20170629_notice_NotConnect();
                        _winNotConnect.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                        _winNotConnect.ShowDialog();
                        MessageBox.Show("체험판/무료 버전은 인터넷 연결이 필요합니다.\n인터넷 연결을 확인 하여 주세요.\n" + _errMessage, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Hand);
                        break;

                    case SystemVersion.CMS2LM:
                        ChurchManager.ViewWindow.WinEmbed.notice._20170629_notice_NotConnect _winNotConnectLm = new ChurchManager.ViewWindow.WinEmbed.notice._20170629_notice_NotConnect();
                        _winNotConnectLm.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                        _winNotConnectLm.ShowDialog();
                        MessageBox.Show("월버전은 인터넷 연결이 필요합니다.\n인터넷 연결을 확인 하여 주세요.\n" + _errMessage, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Hand);
                        break;

                    case SystemVersion.CMS2LP:
                        if (_Lite_Certi_Version.u_version_up_date.HasValue)
                        {
                            if (DateTime.Now < _Lite_Certi_Version.u_version_up_date.Value.AddDays(30))
                            {
                                _isTerminate = true;
                                MessageBox.Show("평생버전은 인증후 30일 이전까지 인터넷 연결이 필요합니다.\n인터넷 연결 후 프로그램을 재실행하여 주세요.", "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                            else
                            {
                                MessageBox.Show("인터넷을 연결하여 사용하여 주세요.\n DB복원, 주소검색, 메시지발송 업그레이드 등의 기능을 이용하실수 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            }
                        }
                        break;
                }

                if (_isTerminate || (App.ThisVersion != SystemVersion.NONE && App.ThisVersion != SystemVersion.CMS2LP))
                {
                    App.ThisDeEnd = false;
                    App.ThisReStart = false;
                    CommUtility.f_App_Terminate_Exit();
                    return;
                }
            }

            #endregion

            #region 입력된 데이터에 PC 인증 작업

            if (_Lite_Certi_Version != null && string.IsNullOrWhiteSpace(_Lite_Certi_Version.u_pc) == false && _Lite_Certi_Version.u_pc.Length > 0)
            {
                Boolean _isRestore = false;

                if (CommUtility.UNIQUE_PC_NUMBER() != _Lite_Certi_Version.u_pc)
                {
                    _isRestore = true;
                }



                if (_isRestore == true)
                {
                    ChurchManager.ViewWindow.WinEmbed._2101_DataRestore _win = new ChurchManager.ViewWindow.WinEmbed._2101_DataRestore();
                    _win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    _win.ShowDialog();


                    if (App.ThisReStart == false)
                    {
                        App.ThisDeEnd = false;
                        App.ThisReStart = false;
                        CommUtility.f_App_Terminate_Exit();
                    }
                    return;
                }

            }

            #endregion


            try
            {
                EmTextEncodingType customer_pwd_encoding = App.dbCmdHelper.mCustomer_PWD_TextIncodingType();

                if (customer_pwd_encoding != EmTextEncodingType.SHA5_Add)
                {
                    App.IsMemberAutoLogin = false;
                    App.dbCmdHelper.mCustomer_AutoLogin(false);
                }
            }
            catch
            {
            }

            #region 로그인 체크

            if (App.IsMemberAutoLogin == true)
            {
                //로그인 성공
                App.IsMemberLogin = true;
                App.MemberLogin_ID = App.customerID;
                App.IsMemberLogin_S_Admin = true;
            }
            else
            {
                // 로그인 체크
                ChurchManager.ViewWindow.WinEmbed._2301_AppLogin _WinApplogin = new ChurchManager.ViewWindow.WinEmbed._2301_AppLogin();
                bool? ischeck = _WinApplogin.ShowDialog();
            }

            if (App.IsMemberLogin == false)
            {
#if DEBUG
                MessageBox.Show("접근권한이 없습니다. 로그인 후 사용하여 주세요.", this.GetType().ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk);
#endif
                App.ThisDeEnd = true;
                this.WindowState = WindowState.Minimized;

                CommUtility.f_App_Terminate_Exit();
                return;
            }

            #endregion


            if (App.ThisVersion == SystemVersion.CMS2LM)
            {
                // 사용일수 체크
                if (_Lite_Certi_Version.p_remaining_day < 0)
                {
                    ChurchManager.ViewWindow.WinEmbed.ExpiredDateNotice.Pop_LimitDate_End_Info _win1 = new ChurchManager.ViewWindow.WinEmbed.ExpiredDateNotice.Pop_LimitDate_End_Info();
                    _win1.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    _win1.ShowDialog();

                    App.ThisDeEnd = false;
                    App.ThisReStart = false;
                    CommUtility.f_App_Terminate_Exit();
                    return;
                }
            }


            // 무료버전 종료 공지(퇴출)
            if (App.ThisVersion == SystemVersion.CMS2FREE)
            {
                if (_ChristCount > 100 || (long)importMaxSum[3] > 50000000)
                {
                    ChurchManager.ViewWindow.WinEmbed.notice.Notice_FreeEnding_Info _win1 = new ChurchManager.ViewWindow.WinEmbed.notice.Notice_FreeEnding_Info();
                    _win1.ShowDialog();
                    return;
                }
            }




            // 날짜 연동

            switch (App.ThisVersion)
            {
                case SystemVersion.Lite:            // CMS-L
                case SystemVersion.CMS2DEMO:
                case SystemVersion.CMS2LM:          // 구독방식
                    string _stime = _Lite_Certi_Version.p_ex_date_e.Value.ToString("yyyy년 MM월 dd일");
                    string _stime2 = (_Lite_Certi_Version.p_remaining_day + 1).ToString("#,##0");
                    string _stime3 = "이용기간: " + _stime + "  남은일수: " + _stime2 + "일 ";
                    this.text_Foo_Limited_Day.Text = _stime3;
                    break;
            }


            // 팝업창 

            switch (App.ThisVersion)
            {
                case SystemVersion.Lite:
                case SystemVersion.CMS2DEMO:
                    // CMS-2LD
                    ChurchManager.ViewWindow.WinEmbed.notice.notice_demo_info _cw10 = new ChurchManager.ViewWindow.WinEmbed.notice.notice_demo_info();

                    _cw10._process_init_notice((_Lite_Certi_Version.p_remaining_day + 1));
                    _cw10.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    _cw10.Show();

                    break;

                case SystemVersion.CMS2FREE:
                    // CMS-2LF

                    #region

                    DateTime todayNow1 = DateTime.Now;
                    DateTime targetTime1 = new DateTime(todayNow1.Year, DateTime.Now.Month, DateTime.Now.Day);
                    DateTime targetTimelimit1 = new DateTime(2023, 6, 30);

                    if (targetTime1 <= targetTimelimit1)
                    {
                        ChurchManager.ViewWindow.WinEmbed.notice._20230614_Notice_cms3 _win20230614_cms3 = new ChurchManager.ViewWindow.WinEmbed.notice._20230614_Notice_cms3();
                        _win20230614_cms3.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                        _win20230614_cms3.Show();
                    }
                    else
                    {
                        ChurchManager.ViewWindow.WinEmbed.notice.Notice_FreeVersion_Info _win2 = new ChurchManager.ViewWindow.WinEmbed.notice.Notice_FreeVersion_Info();
                        _win2.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                        _win2.Show();
                    }
                    #endregion

                    break;
                case SystemVersion.CMS2LM:
                    #region

                    // CMS-2 LM - 월버전
                    if (_Lite_Certi_Version.p_remaining_day < 6)
                    {
                        ChurchManager.ViewWindow.WinEmbed.ExpiredDateNotice.Pop_LimitDate_Info _win3 = new ChurchManager.ViewWindow.WinEmbed.ExpiredDateNotice.Pop_LimitDate_Info();
                        _win3.Set_Limited_day((DateTime)_Lite_Certi_Version.p_ex_date_e, (_Lite_Certi_Version.p_remaining_day) + 1);
                        _win3.Show();
                    }
                    #endregion
                    break;

                case SystemVersion.CMS2LP:
                    break;
            }


            switch (App.ThisVersion)
            {
                case SystemVersion.Lite:
                case SystemVersion.CMS2DEMO:
                case SystemVersion.CMS2LM:
                case SystemVersion.CMS2FREE:
                case SystemVersion.CMS2LP:
                    break;

                case SystemVersion.NONE:
                case SystemVersion.CMS2NTA:
                case SystemVersion.CMS2NTG:
                default:
                    this.stack_Top_Menu.IsEnabled = false;
                    break;
            }
        }

        #endregion





        #region 네트워크 SQL 버전을 위한 로그인처리

        internal void fn_Network_Login_Process(Auth_LiteM8_Certification _Lite_Certi_Version, Hashtable certi_Checkup_Result)
        {
            // CMS-2 사용자 체크
            if (App.customerCanUsed == false)
            {
                // 보안문자 비신청
                ChurchManager.ViewWindow.WinEmbed.notice._20170630_notice_Block01 _Win1 = new ChurchManager.ViewWindow.WinEmbed.notice._20170630_notice_Block01();
                _Win1.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                _Win1.ShowDialog();

                App.ThisDeEnd = false;
                App.ThisReStart = false;
                CommUtility.f_App_Terminate_Exit();
                return;
            }

            // 서버에 접속한 사용자 정보를 확인하기 위해
            // 사용자가 만들어낸 데이터 구조정보를 수집한다.

            #region 1.데이터 수집

            mSystem_DB_User_M8_login_log(0,0, true , CommUtility.UNIQUE_PC_NUMBER(), _Lite_Certi_Version.u_sn);

            #endregion



            #region 1. 로그인 체크

            if (App.IsMemberLogin == false)
            {
                switch (App.ThisVersion)
                {
                    case SystemVersion.CMS2NTA:
                        // 유료 월단위
                        if(App.IsMemberAutoLogin)
                        {
                            //로그인 성공
                            App.IsMemberLogin = true;
                            App.IsMemberLogin_S_Admin = true;
                        }
                        else
                        {
                            ChurchManager.ViewWindow.WinNetwork._201_WinAdminLogin _win = new ChurchManager.ViewWindow.WinNetwork._201_WinAdminLogin();
                            _win.mf_initialize(App.ThisVersion, App.IsMemberAutoLogin, App.customerID);
                            _win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                            bool? chk = _win.ShowDialog();
                        }
                        break;
                    case SystemVersion.CMS2NTG:
                        // 무제한 라이센스 
                        App.IsMemberAutoLogin = false;

                        ChurchManager.ViewWindow.WinNetwork._201_WinAdminLogin _win_1 = new ChurchManager.ViewWindow.WinNetwork._201_WinAdminLogin();
                        _win_1.mf_initialize(App.ThisVersion, App.IsMemberAutoLogin, App.customerID);
                        _win_1.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        bool? chk1 = _win_1.ShowDialog();
                        break;
                }

            }

            if (App.IsMemberLogin == false)
            {
#if DEBUG
                MessageBox.Show("접근권한이 없습니다. 로그인 후 사용하여 주세요.", this.GetType().ToString(), MessageBoxButton.OK, MessageBoxImage.Asterisk);
#endif

                App.ThisDeEnd = true;
                this.WindowState = WindowState.Minimized;

                CommUtility.f_App_Terminate_Exit();
                return;
            }

            // 사용일수 체크
            if (_Lite_Certi_Version.p_remaining_day < 0)
            {
                ChurchManager.ViewWindow.WinEmbed.ExpiredDateNotice.Pop_LimitDate_End_Info _win1 = new ChurchManager.ViewWindow.WinEmbed.ExpiredDateNotice.Pop_LimitDate_End_Info();
                _win1.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                _win1.ShowDialog();

                App.ThisDeEnd = false;
                App.ThisReStart = false;
                CommUtility.f_App_Terminate_Exit();
                return;
            }


            #endregion



            #region 팝업창

            if (_Lite_Certi_Version.p_remaining_day < 30)
            {
                ChurchManager.ViewWindow.WinEmbed.ExpiredDateNotice.Pop_LimitDate_Info _win3 = new ChurchManager.ViewWindow.WinEmbed.ExpiredDateNotice.Pop_LimitDate_Info();
                _win3.Set_Limited_day((DateTime)_Lite_Certi_Version.p_ex_date_e, (_Lite_Certi_Version.p_remaining_day) + 1);
                _win3.Show();
            }

            #endregion

            // 날짜 연동
            switch (App.ThisVersion)
            {
                case SystemVersion.CMS2NTG:         // NT 무제한라이센스
                case SystemVersion.CMS2NTA:         // NT 유료라이센스
                    string _sNtTime = _Lite_Certi_Version.p_ex_date_e.Value.ToString("yyyy년 MM월 dd일") + "  남은일수: " + (_Lite_Certi_Version.p_remaining_day + 1).ToString("#,##0") + "일  ";
                    this.text_Foo_Limited_Day.Text = " | 이용기간: " + _sNtTime;
                    break;
            }



            // 권한 적용
            if (App.ThisVersion == SystemVersion.CMS2NTG)
            {
                this.mSystem_Permission_Init();
            }
        }

        #endregion



        //**************************************************
        // 사용자 정보 확인
        //********************************************************************
        internal void mSystem_DB_User_Check_Udate()
        {
            Func<DataRow, string, bool> hasValue = (row, column) =>
                row[column] != null && row[column] != DBNull.Value && !string.IsNullOrWhiteSpace(row[column].ToString());

            App.dsUcmsSys.Tables["CUSTOMER_MEMBER"].Clear();
            DataRow memberRow = App.dsUcmsSys.Tables["CUSTOMER_MEMBER"].NewRow();
            App.dbCmdHelper.mCustomer_Master_Select(memberRow);
            App.dsUcmsSys.Tables["CUSTOMER_MEMBER"].Rows.Add(memberRow);

            if (App.dsUcmsSys.Tables["CUSTOMER_MEMBER"].Rows.Count == 0)
            {
                throw new Exception("[ERROR_X1] 초기화 데이터를 불러올수 없습니다. 프로그램을 중지합니다. ER003");
            }

            DataRow customerRow = App.dsUcmsSys.Tables["CUSTOMER_MEMBER"].Rows[0];

            if (hasValue(customerRow, "C_IS_REGSTED"))
            {
                App.IsMemberJoin = bool.Parse(customerRow["C_IS_REGSTED"].ToString());
                App.customerID = hasValue(customerRow, "C_EMAIL_ID") ? customerRow["C_EMAIL_ID"].ToString() : "";
                App.customerWebPwd = hasValue(customerRow, "C_WEB_PASSWD") ? customerRow["C_WEB_PASSWD"].ToString() : "";
                App.customerChurch = hasValue(customerRow, "C_NAME") ? customerRow["C_NAME"].ToString() : "";
                App.customerCanUsed = hasValue(customerRow, "C_CAN_USED") ? bool.Parse(customerRow["C_CAN_USED"].ToString()) : false;
                App.IsMemberAutoLogin = hasValue(customerRow, "C_ADDON_BOL1") ? bool.Parse(customerRow["C_ADDON_BOL1"].ToString()) : false;
            }

            App.dsUcmsSys.Tables["CUSTOMER_MEMBER_SYSTEM"].Clear();
            DataRow systemRow = App.dsUcmsSys.Tables["CUSTOMER_MEMBER_SYSTEM"].NewRow();
            App.dbCmdHelper.mSystem_Master_Select(systemRow, 10);
            App.dsUcmsSys.Tables["CUSTOMER_MEMBER_SYSTEM"].Rows.Add(systemRow);

            if (App.dsUcmsSys.Tables["CUSTOMER_MEMBER_SYSTEM"].Rows.Count == 0)
            {
                throw new Exception("[ERROR_X1] 초기화 데이터를 불러올수 없습니다. 프로그램을 중지합니다. ER004");
            }

            App.ThisBackupAutoIs = hasValue(systemRow, "CSS_AUTO_BACKUP") && (bool)systemRow["CSS_AUTO_BACKUP"];
            App.ThisBackupUrls = hasValue(systemRow, "CSS_AUTO_BACKUP_URL") ? systemRow["CSS_AUTO_BACKUP_URL"].ToString() : "";
            App.ThisBackupFlag = hasValue(systemRow, "CSS_BACKUP_FLAG") && (bool)systemRow["CSS_BACKUP_FLAG"];
        }









        #region 메뉴연동


        

        //  메뉴상현 버튼
        private void radioBtn_Top_Click(object sender, RoutedEventArgs e)
        {
            RadioButton sendRdoButton = (RadioButton)sender;

            string CommandParam = sendRdoButton.CommandParameter.ToString();
            if (string.IsNullOrWhiteSpace(CommandParam.ToString()))
            {
                return;
            }

            sendRdoButton.IsChecked = true;
            fn_Page_Moving(CommandParam.ToString());
        }

        //  메뉴좌측 버튼
        private void radioBtn_Left_Click(object sender, RoutedEventArgs e)
        {
            RadioButton sendRdoButton = (RadioButton)sender;

            string CommandParam = sendRdoButton.CommandParameter.ToString();
            if (string.IsNullOrWhiteSpace(CommandParam.ToString()))
            {
                return;
            }

            sendRdoButton.IsChecked = true;
            fn_Page_Navigate(CommandParam.ToString());
        }


        //---------------------------------

        // 로고 클릭
        private void Button_Top_MainMark_Click(object sender, RoutedEventArgs e)
        {
            fn_Page_Navate("1301");
        }

        #endregion



        #region 연동된 RadioButton 선택 해제
		
		private void radioButton_Menu_All_Checked(FrameworkElement argObj, string argGroupName, bool argIsChecked)
        {
            FrameworkElement _objCheck = argObj;
            int _childCnt = VisualTreeHelper.GetChildrenCount(_objCheck);

            if (_childCnt > 0)
            {
                for (int i = 0; i < _childCnt; i++)
                {
                    System.Windows.DependencyObject _child = VisualTreeHelper.GetChild(_objCheck, i);

                    if (_child != null && _child is System.Windows.Controls.RadioButton)
                    {
                        RadioButton _rdo_child = _child as RadioButton;

                        if (_rdo_child.GroupName == argGroupName)
                        {
                            _rdo_child.IsChecked = argIsChecked;
                        }
                    }
                }
            }
        }
        #endregion







        private void button_Main_Link_Click(object sender, RoutedEventArgs e)
        {
            fn_Page_Navate("1301");
        }






        // 클래스
        internal ChurchManager.Message.Message_Service_Link msgServiceLink;




        internal void fn_Page_Moving(string arg_menu)
        {
            if (string.IsNullOrWhiteSpace(arg_menu))
            {
                return;
            }

            switch (arg_menu)
            {
                case "21":
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (System.Threading.ThreadStart)(() =>
                    {
                        try
                        {
                            System.Diagnostics.Process.Start("https://www.cms-vendor.example/bbs/page.php?hid=cms02");
                        }
                        catch (Exception _e)
                        {
                            MessageBox.Show(_e.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }

                        this.radioButton_Top_21_HomePage.IsChecked = null;
                    }));
                    return;
            }



            // 다른메뉴에서 진입
            if (this.grid_Menu_Left.Visibility != Visibility.Visible)
            {
                this.grid_Menu_Left.Visibility = Visibility.Visible;
            }

            this.grid_11_Christ.Visibility = Visibility.Collapsed;


            switch (arg_menu)
            {
                case "11":
                    this.grid_11_Christ.Visibility = Visibility.Visible;
                    if (this.radio_1101.IsChecked == false && this.radio_1102.IsChecked == false && this.radio_1103.IsChecked == false)
                    {
                        if (App_MenuLinkDic[(App_MenuLinkDic[arg_menu].menu_sub_num.ToString())].menu_access == true)
                        {
                            this.radioBtn_Left_Click(App_MenuLinkDic[(App_MenuLinkDic[arg_menu].menu_sub_num.ToString())].menu_object, null);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("접근권한이 없습니다.", "", System.Windows.MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }

                        return;
                    }

                    if (this.radio_1101.IsChecked == true)
                    {
                        fn_Page_Navigate(this.radio_1101.CommandParameter.ToString());
                    }else if (this.radio_1102.IsChecked == true)
                    {
                        fn_Page_Navigate(this.radio_1102.CommandParameter.ToString());
                    }
                    else if (this.radio_1103.IsChecked == true)
                    {
                        fn_Page_Navigate(this.radio_1103.CommandParameter.ToString());
                    }
                    break;


                case "12":
                    if (this.radio_1201.IsChecked == false && this.radio_1202.IsChecked == false)
                    {
                        if (App_MenuLinkDic[(App_MenuLinkDic[arg_menu].menu_sub_num.ToString())].menu_access == true)
                        {
                            this.radioBtn_Left_Click(App_MenuLinkDic[(App_MenuLinkDic[arg_menu].menu_sub_num.ToString())].menu_object, null);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("접근권한이 없습니다.", "", System.Windows.MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        return;
                    }

                    if (this.radio_1201.IsChecked == true)
                    {
                        fn_Page_Navigate(this.radio_1201.CommandParameter.ToString());
                    }
                    else if (this.radio_1202.IsChecked == true)
                    {
                        fn_Page_Navigate(this.radio_1202.CommandParameter.ToString());
                    }
                    else if (this.radio_1203.IsChecked == true)
                    {
                        fn_Page_Navigate(this.radio_1203.CommandParameter.ToString());
                    }
                    break;




                case "13":
                    if (this.radio_1301.IsChecked == false && this.radio_1302.IsChecked == false)
                    {
                        if (App_MenuLinkDic[arg_menu].menu_access == true)
                        {
                            this.radioBtn_Left_Click(this.radio_1301, null);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("접근권한이 없습니다.", "", System.Windows.MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }

                        return;
                    }

                    if (this.radio_1301.IsChecked == true)
                    {
                        fn_Page_Navigate(this.radio_1301.CommandParameter.ToString());
                    }
                    else if (this.radio_1302.IsChecked == true)
                    {
                        fn_Page_Navigate(this.radio_1302.CommandParameter.ToString());
                    }


                    break;

                case "14":
                    if (this.radio_1410.IsChecked == false)
                    {
                        if (App_MenuLinkDic[arg_menu].menu_access == true)
                        {
                            this.radioBtn_Left_Click(this.radio_1410, null);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("접근권한이 없습니다.", "", System.Windows.MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        return;
                    }

                    if (this.radio_1410.IsChecked == true)
                    {
                        fn_Page_Navigate(this.radio_1410.CommandParameter.ToString());
                    }
                    break;

                case "15":
                    if (this.radio_1502.IsChecked == false)
                    {
                        if ( App_MenuLinkDic[(App_MenuLinkDic[arg_menu].menu_sub_num.ToString())].menu_access == true)
                        {
                            this.radioBtn_Left_Click(App_MenuLinkDic[(App_MenuLinkDic[arg_menu].menu_sub_num.ToString())].menu_object, null);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("접근권한이 없습니다.", "", System.Windows.MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }

                        return;
                    }

                    if (this.radio_1502.IsChecked == true)
                    {
                        fn_Page_Navigate(this.radio_1502.CommandParameter.ToString());
                    }
                    break;
            }
        }


        internal void fn_Page_Navate(string arg_Menu)
        {
            switch (arg_Menu)
            {
                case "1101":
                case "1104":
                    this.radio_1101.IsChecked = true;
                    break;
                case "1201":
                case "1204":
                    this.radio_1201.IsChecked = true;
                    break;
                case "1202":
                    this.radio_1202.IsChecked = true;
                    break;
                case "1203":
                    this.radio_1203.IsChecked = true;
                    break;
                case "1301":
                    this.radio_1301.IsChecked = true;
                    break;
                case "1302":
                    this.radio_1302.IsChecked = true;
                    break;
                case "1303":
                    this.radio_1303.IsChecked = true;
                    break;
                case "1410":
                    this.radio_1410.IsChecked = true;
                    break;
                case "1502":
                    this.radio_1502.IsChecked = true;
                    break;
                default:

                    break;
            }

            fn_Page_Navigate(arg_Menu);
        }


        internal void fn_Page_Navigate(string arg_menu)
        {
            if (String.IsNullOrWhiteSpace(arg_menu))
            {
                return;
            }

            this.Dispatcher.Invoke(new System.Threading.ThreadStart(delegate
            {
                this.grid_Loading.Visibility = Visibility.Visible;
                
            }), System.Windows.Threading.DispatcherPriority.Render);

            this.Dispatcher.Invoke(new System.Threading.ThreadStart(delegate
            {

                try
                {
                    // 메시지 서비스 - 로그인 단계에서 하지 않고
                    // 특정 메뉴에서만 생성하도록 한다.

                    if (arg_menu.Length > 2)
                    {
                        // 메시지 서비스는 14로 시작하는 메뉴에서 생성한다.
                        if ( arg_menu.Substring(0, 2) == "14" && msgServiceLink == null)
                        {
                            msgServiceLink = new ChurchManager.Message.Message_Service_Link();
                            msgServiceLink.m_init_data();
                        }
                    }



  

                    switch (arg_menu)
                    {
                        case "1001":        // App Main
                            if (this.page_1001 == null)
                            {
                                this.page_1001 = new ViewWindow.Pages.AppMainPage();
                            }

                            this.nav_frame.Navigate(this.page_1001);
                            break;

                        case "1101":
                            if (this.page_1101 == null)
                            {
                                this.page_1101 = new ViewWindow.Pages._1001_Christ_Manage();
                            }

                            this.nav_frame.Navigate(this.page_1101);
                            break;

                        case "1104":
                            if (this.page_1104 == null)
                            {
                                this.page_1104 = new ViewWindow.Pages._1104_Christ_Acc_Config();
                            }

                            this.nav_frame.Navigate(this.page_1104);
                            break;


                        case "1102":
                            
                            if (setpage_attend == "")
                            {
                                fn_Page_Navigate("100203");
                            }
                            else
                            {
                                fn_Page_Navigate(setpage_attend);
                            }
                            break;
                        case "100201":

                            if (this.page_110201 == null)
                            {
                                this.page_110201 = new ViewWindow.Pages._100201_Christ_Attendance_Y18();
                            }
                            this.nav_frame.Navigate(this.page_110201);


                            setpage_attend = arg_menu;
                            break;
                        case "100202":
                            if (this.page_110502 == null)
                            {
                                this.page_110502 = new ViewWindow.Pages.ChristAttendanceList();
                            }
                            this.nav_frame.Navigate(this.page_110502);

                            setpage_attend = arg_menu;
                            break;
                        case "100203":
                            if (this.page_110503 == null)
                            {
                                this.page_110503 = new ViewWindow.Pages._100203_Christ_Attendance();
                            }
                            this.nav_frame.Navigate(this.page_110503);

                            setpage_attend = arg_menu;
                            break;
                        case "100204":
                            if (this.page_110504 == null)
                            {
                                this.page_110504 = new ViewWindow.Pages._100204_Christ_Attendance_Config();
                            }
                            this.nav_frame.Navigate(this.page_110504);
                            setpage_attend = arg_menu;

                            break;

                        case "1103":
                            if (this.page_1103 == null)
                            {
                                this.page_1103 = new ViewWindow.Pages._1003_Christ_Worship();
                            }

                            this.nav_frame.Navigate(this.page_1103);

                            break;


                        case "1201":
                            if (this.page_1201 == null)
                            {
                                this.page_1201 = new ViewWindow.Pages._1201_Finance_Income_Offering();
                            }

                            this.nav_frame.Navigate(this.page_1201);
                            break;
                        case "1202":
                            if (this.page_1202 == null)
                            {
                                this.page_1202 = new ViewWindow.Pages._1202_Finance_Income_Nomal();
                            }

                            this.nav_frame.Navigate(this.page_1202);
                            break;
                        

                        case "1203":
                            if (this.page_1203 == null)
                            {
                                this.page_1203 = new ViewWindow.Pages._1203_Finance_Outcome();
                            }

                            this.nav_frame.Navigate(this.page_1203);
                            break;


                        case "1204":
                            if (this.page_1204 == null)
                            {
                                this.page_1204 = new ViewWindow.Pages._1321_DonorList_Offering();
                            }

                            this.nav_frame.Navigate(this.page_1204);
                            break;

                        case "1205":
                            if (this.page_1205 == null)
                            {
                                this.page_1205 = new ViewWindow.Pages._1205_Finance_Acc_Config();
                            }

                            this.nav_frame.Navigate(this.page_1205);

                            break;



                        case "1301":
                            if (this.page_1301 == null)
                            {
                                this.page_1301 = new ViewWindow.Pages._1310_Status_Christ();
                            }

                            this.nav_frame.Navigate(this.page_1301);
                            break;
                        case "1302":
                            if (this.page_1302 == null)
                            {
                                this.page_1302 = new ViewWindow.Pages._1302_Report_IncomExpense();
                            }

                            this.nav_frame.Navigate(this.page_1302);
                            break;
                        case "1303":
                            if (this.page_1303 == null)
                            {
                                this.page_1303 = new Pages._1204_Finance_Budget();
                                this.nav_frame.Navigate(this.page_1303);

                                this.page_1303.mUser_FinanceDate_Init(true);
                            }
                            else
                            {
                                    this.nav_frame.Navigate(this.page_1303);
                            }
                            break;
                        case "1306":
                            if (this.page_1306 == null)
                            {
                                this.page_1306 = new ViewWindow.Pages._1306_ImportList();
                            }

                            this.nav_frame.Navigate(this.page_1306);
                            break;

                        case "1307":
                            if (this.page_1307 == null)
                            {
                                this.page_1307 = new ViewWindow.Pages._1307_Prn_Out_Income();
                            }

                            this.nav_frame.Navigate(this.page_1307);
                            break;
                        case "1308":
                            if (this.page_1308 == null)
                            {
                                this.page_1308 = new ViewWindow.Pages.ExpensesSummaryPage();
                            }

                            this.nav_frame.Navigate(this.page_1308);
                            break;
                        
                        
                        
                        case "1309":
                            if (this.page_1309 == null)
                            {
                                this.page_1309 = new ViewWindow.Pages.PrintOutConditions();
                            }

                            this.nav_frame.Navigate(this.page_1309);
                            break;


                        case "1311":
                            if (this.page_1311 == null)
                            {
                                this.page_1311 = new ViewWindow.Pages.FinanceCdvReportPage();
                            }

                            this.nav_frame.Navigate(this.page_1311);
                            break;

                        case "1312":
                            if (this.page_1312 == null)
                            {
                                this.page_1312 = new ViewWindow.Pages._1312_Prn_Out_Expose_CDV();
                            }

                            this.nav_frame.Navigate(this.page_1312);
                            break;
                        

                        case "1410":
                            if (this.page_1410 == null)
                            {
                                this.page_1410 = new ViewWindow.Pages._1410_Message_Frame();
                            }

                            this.nav_frame.Navigate(this.page_1410);

                            break;

                        case "1420":
                            if (this.page_1410 == null)
                            {
                                this.page_1410 = new ViewWindow.Pages._1410_Message_Frame();
                            }

                            this.nav_frame.Navigate(this.page_1410);

                            break;

                            

                        case "1502":

                            if (this.page_1502 == null)
                            {
                                this.page_1502 = new ViewWindow.Pages._1502_Config_Sysetm();
                            }
                            this.nav_frame.Navigate(this.page_1502);
                            break;
                        case "1503":
                            if (this.page_1503 == null)
                            {
                                this.page_1503 = new ViewWindow.Pages._1503_Config_Frame_Setup();
                            }
                            this.nav_frame.Navigate(this.page_1503);
                            break;

                        default:
                            MessageBox.Show("지원하지 않는 기능입니다.", "[경고]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            break;
                    }
                }
                catch (Exception e)
                {
                    System.Windows.MessageBox.Show("에러가 발생하였습니다.\n\n" + e.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                }
                finally
                {
                    this.grid_Loading.Visibility = Visibility.Collapsed;
                }
            }), System.Windows.Threading.DispatcherPriority.Render);
        }



        /// <summary>
        /// 탑메뉴 포인트 클릭 버튼 클릭
        /// </summary>
        internal void fn_Message_Point_Charge_Click()
        {
            if (msgServiceLink == null)
            {
                return;
            }

            if (msgServiceLink.msg_LinkUser.Is_Registed == false)
            {
                MessageBox.Show("문자설정 계정연결 이후 사용하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            this.Dispatcher.Invoke(new System.Threading.ThreadStart(delegate
            {
                try
                {
                    string url = msgServiceLink.msg_popBill.GetChargeURL();
                    System.Diagnostics.Process.Start(url);
                }
                catch(Exception e)
                {
                    MessageBox.Show(e.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    System.Diagnostics.Process.Start("https://www.popbill.com/Member/Login");
                }
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }
        
        /// <summary>
        /// 포인트 다시 새로 고침
        /// </summary>
        public void fn_Message_Point_Reflash()
        {
            if ( msgServiceLink == null)
            {
                return;
            }
            if( this.page_1410 == null)
            {
                return;
            }

            if ( msgServiceLink.msg_LinkUser.Is_Registed)
            {
                this.page_1410.textBlock_popbill_point.Text = msgServiceLink.msg_LinkUser.p_point.ToString("###,##0");
            }
            else
            {
                this.page_1410.textBlock_popbill_point.Text = msgServiceLink.msg_LinkUser.p_point.ToString("______");
            }
        }
        

        /// <summary>
        /// 좌측 메뉴.CMS-2 버젼이력 페이지 오픈
        /// </summary>
        public void fn_App_VersionInfo_Open()
        {
            this.Dispatcher.Invoke(new System.Threading.ThreadStart(delegate
            {
                try
                {
                    ChurchManager.ViewWindow.Pages.AppVersionInfoWindow _win = new ViewWindow.Pages.AppVersionInfoWindow();
                    _win._init_LocalVersion();
                    _win.ShowDialog();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "",MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }








        /// <summary>
        /// 홈페이지 접속
        /// </summary>
        public void fn_App_HomePage_Open()
        {
            this.Dispatcher.Invoke(new System.Threading.ThreadStart(delegate
                {
                    try
                    {
                        System.Diagnostics.Process.Start("https://www.cms-vendor.example");
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }), System.Windows.Threading.DispatcherPriority.Normal);
        }


        private void Button_LeftAction_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.Invoke(new System.Threading.ThreadStart(delegate
            {
                try
                {
                    System.Diagnostics.Process.Start("https://www.cms-vendor.example");
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        private void Button_LeftAction_Shop_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.Invoke(new System.Threading.ThreadStart(delegate
            {
                try
                {
                    System.Diagnostics.Process.Start("https://shop.cms-vendor.example/");
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }









        //**************************************************
        // FireBirdSql 로드 이벤트
        //********************************************************************
        private void WindowLoaded_FirebirdSql()
        {
            try
            {
                // Firebird SQL 시나리오

                #region 초기화 진행


                #region Lookup 테이블 생성


                mSystem_DateTime_MakeRow_Check();

                #endregion


                #region 데이터베이스 업데이트


                if (f_Changed_DataVersion() == true)
                {
                    mSystem_DB_Table_Check_Update();

                    if (App.IsSystemShutdown == true)
                    {
                        return;
                    }

                    mSystem_DB_SysteCode_Check_Update();
                    if (App.IsSystemShutdown == true)
                    {
                        return;
                    }

                    mSystem_DB_Budget_CHeck_Update();

                    if (App.IsSystemShutdown == true)
                    {
                        return;
                    }

                    mSystem_DB_CurrencyPoint_CHeck_Update();

                    if (App.IsSystemShutdown == true)
                    {
                        return;
                    }

                    mSystem_DB_LiteM8Certi_CHeck_Update_Select();

                    if (App.IsSystemShutdown == true)
                    {
                        return;
                    }


                    #region 사용자 로컬 데이터베이스 수정

                    mSystem_LocalDB_ChristMemberSEQ_Check_Udate();

                    #endregion


                    f_Change_DataVersion_Update();
                }

                #endregion


                #endregion
            }
            catch (Exception e)
            {
                MessageBox.Show("프로그램 초기화에 실패하였습니다. 다시 실행하여 주세요.\n\n" + e.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                CommUtility.f_App_Terminate_Exit();
            }
        }


        //**************************************************
        // 프로그램 초기화 관련 기능
        //********************************************************************

        #region 데이터 초기화 관련 메서드


        //**************************************************
        // mSystem_DateTime_MakeRow_Check()
        //********************************************************************
        private void mSystem_DateTime_MakeRow_Check()
        {
            // 분 
            for (int i = 0; i < 60; i++)
            {
                DataRow _nRow;
                _nRow = App.dsUcmsSys.Tables["EX_UTIL_MM"].NewRow();
                _nRow["VALUE"] = i.ToString().PadLeft(2, '0');
                App.dsUcmsSys.Tables["EX_UTIL_MM"].Rows.Add(_nRow);
            }

            // 시
            for (int i = 0; i < 24; i++)
            {
                DataRow _nRow;
                _nRow = App.dsUcmsSys.Tables["EX_UTIL_HH"].NewRow();
                _nRow["VALUE"] = i.ToString().PadLeft(2, '0');
                App.dsUcmsSys.Tables["EX_UTIL_HH"].Rows.Add(_nRow);
            }
        }


        //**************************************************
        // f_Changed_DataVersion()
        //********************************************************************
        private bool f_Changed_DataVersion()
        {
            bool _return = true;

            return _return;
        }


        //**************************************************
        // f_Change_DataVersion_Update()
        //********************************************************************
        private bool f_Change_DataVersion_Update()
        {
            bool _return = App.dbCmdHelper.mSystem_DB_DesignVersion_Update("2.300");

            return _return;
        }


        //**************************************************
        // mSystem_LocalDB_ChristMemberSEQ_Check_Udate()
        //********************************************************************
        private void mSystem_LocalDB_ChristMemberSEQ_Check_Udate()
        {
            App.dbCmdHelper.mCustomer_SeqModify_("CUSTOMER_MEMBER", "SEQ_CHRIST_MEMBER");
        }


        //**************************************************
        // mSystem_DB_Table_Check_Update()
        //********************************************************************
        private void mSystem_DB_Table_Check_Update()
        {
            ChurchManager.Library.DsCmdHelper_Db_INIT dsInit = new ChurchManager.Library.DsCmdHelper_Db_INIT();
            DbCmdHelper_DB_INIT cmdInit = new DbCmdHelper_DB_INIT(App.dbCmdHelper.DbConDataHelper);

            // 예배항목 테이블
            dsInit.Tables["TABLE_LIST"].Clear();
            cmdInit.mSystemDb_Select(dsInit.Tables["TABLE_LIST"], "CHRIST_WORSHIP_SYS");

            if (dsInit.Tables["TABLE_LIST"] == null || dsInit.Tables["TABLE_LIST"].Rows.Count < 1)
            {
                bool isCreated = cmdInit.mSystemDb_CHRIST_WORSHIP_SYS_CREATE();
                if (!isCreated)
                {
                    MessageBox.Show("필수 테이블을 생성할수 없습니다.[예배항목]\n고객센터에 문의하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    Application.Current.Shutdown();
                    return;
                }
            }

            // 컬럼 추가
            if (cmdInit.mSystemDb_TableColumnType("CHRIST_WORSHIP_SYS", "CWS_TYPE") == null)
            {
                cmdInit.mSystemDb_TableColumnCreate("CHRIST_WORSHIP_SYS", "CWS_TYPE", "VARCHAR(7) DEFAULT '' ", "출석유형");
                if (cmdInit.mSystemDb_TableColumnType("CHRIST_WORSHIP_SYS", "CWS_TYPE") == null)
                {
                    throw new Exception("컬럼이 생성되지 않았습니다.");
                }
            }

            if (cmdInit.mSystemDb_TableColumnType("CHRIST_ATTEND_HISTORY", "CAH_ACCEPT_TIME") == null)
            {
                cmdInit.mSystemDb_TableColumnCreate("CHRIST_ATTEND_HISTORY", "CAH_ACCEPT_TIME", "TIME ", "출석시간");
                cmdInit.mSystemDb_TableColumnCreate("CHRIST_ATTEND_HISTORY", "CAH_CHECK_TYPE", "VARCHAR(7) ", "출석유형");
                if (cmdInit.mSystemDb_TableColumnType("CHRIST_ATTEND_HISTORY", "CAH_ACCEPT_TIME") == null)
                {
                    throw new Exception("컬럼이 생성되지 않았습니다.");
                }
            }

            if (cmdInit.mSystemDb_TableColumnType("CHRIST_ATTEND_HISTORY", "CAH_CHECK_USER") == null)
            {
                cmdInit.mSystemDb_TableColumnCreate("CHRIST_ATTEND_HISTORY", "CAH_CHECK_USER", "VARCHAR(7) ", "출석처리자");
                if (cmdInit.mSystemDb_TableColumnType("CHRIST_ATTEND_HISTORY", "CAH_CHECK_USER") == null)
                {
                    throw new Exception("컬럼이 생성되지 않았습니다.");
                }
            }

            if (cmdInit.mSystemDb_TableColumnType("BUDGET_MASTER", "BM_TOTAL_BUDGET_IN") == null)
            {
                cmdInit.mSystemDb_TableColumnCreate("BUDGET_MASTER", "BM_TOTAL_BUDGET_IN", "Decimal(18,4)", "수입예산");
                if (cmdInit.mSystemDb_TableColumnType("BUDGET_MASTER", "BM_TOTAL_BUDGET_IN") == null)
                {
                    throw new Exception("컬럼이 생성되지 않았습니다.");
                }
            }

            if (cmdInit.mSystemDb_TableColumnType("BUDGET_MASTER", "BM_COMMENT_IN") == null)
            {
                cmdInit.mSystemDb_TableColumnCreate("BUDGET_MASTER", "BM_COMMENT_IN", "Varchar(120)", "수입설명");
                if (cmdInit.mSystemDb_TableColumnType("BUDGET_MASTER", "BM_COMMENT_IN") == null)
                {
                    throw new Exception("컬럼이 생성되지 않았습니다.");
                }
            }

            if (cmdInit.mSystemDb_TableColumnType("CHRIST_MEMBER", "CM_ISCHRIST") == null)
            {
                cmdInit.mSystemDb_TableColumnCreate("CHRIST_MEMBER", "CM_ISCHRIST", "BOOLEAN DEFAULT 0", "교인인증여부");
                if (cmdInit.mSystemDb_TableColumnType("CHRIST_MEMBER", "CM_ISCHRIST") == null)
                {
                    throw new Exception("컬럼이 생성되지 않았습니다.");
                }
                App.dbCmdHelper.fChristMember_IsChristUpdate_Init();
            }

            // 이전 인덱스 삭제
            string oldIndex1 = cmdInit.mSystemDb_IndexInfo("CHRIST_CODE_IDX1");
            string oldIndex2 = cmdInit.mSystemDb_IndexInfo("CHRIST_CODE_IDX2");
            if (oldIndex1 != null)
            {
                cmdInit.mSystemDb_IndexDelete("CHRIST_CODE_IDX1");
            }
            if (oldIndex2 != null)
            {
                cmdInit.mSystemDb_IndexDelete("CHRIST_CODE_IDX2");
            }

            // 인덱스 생성 (인덱스명, 테이블, 컬럼)
            string[,] indexList = new string[,]
            {
                { "CHRIST_CODE_IDX_CD_SEQ", "CHRIST_CODE", "CD_SEQ" },
                { "CHRIST_CODE_IDX_CD_CODE", "CHRIST_CODE", "CD_CODE,CD_CDD_FK" },
                { "CHRIST_CODE_IDX_CD_TEXT", "CHRIST_CODE", "CD_TEXT" },
                { "CHRIST_CODE_IDX_CD_PARENT_SEQ", "CHRIST_CODE", "CD_PARENT_CD_SEQ" },
                { "CHRIST_CODE_IDX_CD_D123", "CHRIST_CODE", "CD_D1,CD_D2,CD_D3" },
                { "CHRIST_MEMBER_IDX_SEQ", "CHRIST_MEMBER", "CM_SEQ" },
                { "CHRIST_MEMBER_IDX_CODE", "CHRIST_MEMBER", "CM_CODE" },
                { "CHRIST_MEMBER_IDX_NAME", "CHRIST_MEMBER", "CM_NAME,CM_NAME_FAST,CM_NAME_LAST" },
                { "CHRIST_MEMBER_IDX_TEL", "CHRIST_MEMBER", "CM_TEL_NO,CM_HP_NO_F,CM_HP_NO_M,CM_HP_NO_L" },
                { "CHRIST_MEMBER_IDX_EMAIL", "CHRIST_MEMBER", "CM_EMAIL_ID,CM_EMAIL_DOMAIN" },
                { "CHRIST_MEMBER_IDX_BITHDAY", "CHRIST_MEMBER", "CM_BIRTHDAYN" },
                { "FINANCE_IMPORT_IDX_SEQ", "FINANCE_IMPORT", "FI_SEQ" },
                { "FINANCE_IMPORT_IDX_IN_DATE", "FINANCE_IMPORT", "FI_IN_DATE" },
                { "FINANCE_IMPORT_IDX_AMOUNT", "FINANCE_IMPORT", "FI_AMOUNT" },
                { "FINANCE_IMPORT_IDX_ACCOUNT1", "FINANCE_IMPORT", "FI_ACCOUNT" },
                { "FINANCE_IMPORT_IDX_ACCOUNT23", "FINANCE_IMPORT", "FI_ACCOUNT_SUB,FI_ACCOUNT_DSUB" },
                { "FINANCE_IMPORT_IDX_DEBTOR_SEQ", "FINANCE_IMPORT", "FI_DEBTOR_CM_SEQ" },
                { "FINANCE_IMPORT_IDX_WORSHIP_SEQ", "FINANCE_IMPORT", "FI_WORSHIP_SEQ" },
                { "FINANCE_IMPORT_IDX_ADD_VAR1", "FINANCE_IMPORT", "FI_ADD_VAR1" },
                { "FINANCE_EXPENSE_IDX_SEQ", "FINANCE_EXPENSE", "FO_SEQ" },
                { "FINANCE_EXPENSE_IDX_OUT_DATE", "FINANCE_EXPENSE", "FO_OUT_DATE" },
                { "FINANCE_EXPENSE_IDX_AMOUNT", "FINANCE_EXPENSE", "FO_AMOUNT" },
                { "FINANCE_EXPENSE_IDX_ACCOUNT1", "FINANCE_EXPENSE", "FO_ACCOUNT" },
                { "FINANCE_EXPENSE_IDX_ACCOUNT2", "FINANCE_EXPENSE", "FO_ACCOUNT_SUB, FO_ACCOUNT_DSUB" },
            };

            for (int i = 0; i < indexList.GetLength(0); i++)
            {
                string indexName = indexList[i, 0];

                if (cmdInit.mSystemDb_IndexInfo(indexName) == null)
                {
                    cmdInit.mSystemDb_IndexCreate(indexName, indexList[i, 1], indexList[i, 2]);
                    if (cmdInit.mSystemDb_IndexInfo(indexName) == null)
                    {
                        throw new Exception(indexName + " 인덱스가 생성되지 않았습니다. 관리자에 문의하여 주세요.");
                    }
                }
            }
        }


        //**************************************************
        // mSystem_DB_SysteCode_Check_Update()
        //********************************************************************
        private void mSystem_DB_SysteCode_Check_Update()
        {
            App.dsUcmsSys.Tables["CHRIST_CODE_DEFINE"].Clear();
            App.dsUcmsSys.Tables["CHRIST_CODE"].Clear();
            App.dbCmdHelper.mChristCodeDefine_Select(App.dsUcmsSys.Tables["CHRIST_CODE_DEFINE"], false, false, true);
            App.dbCmdHelper.mChristCodeData_Fill(App.dsUcmsSys, false);

            Func<string, DataView> selectDefine = filter =>
                new DataView(App.dsUcmsSys.Tables["CHRIST_CODE_DEFINE"], filter, "", DataViewRowState.CurrentRows);

            Func<DataView, bool> needUsedUpdate = view =>
                view == null || view.Count == 0 || view[0]["CCD_CAN_USED"] == null
                || string.IsNullOrWhiteSpace(view[0]["CCD_CAN_USED"].ToString())
                || bool.Parse(view[0]["CCD_CAN_USED"].ToString());

            Action<string, int, string, int, string> insertCode = (cdCode, cddFk, cdText, sortNo, insertKey) =>
            {
                DataRow codeRow = App.dsUcmsSys.Tables["CHRIST_CODE"].NewRow();
                codeRow["CD_CODE"] = cdCode;
                codeRow["CD_CDD_FK"] = cddFk;
                codeRow["CD_TEXT"] = cdText;
                codeRow["CD_VALUE"] = DBNull.Value;
                codeRow["CD_SORT_NO"] = sortNo;
                codeRow["CD_USED"] = true;
                codeRow["CD_DELETED"] = false;
                codeRow["CD_PARENT_CD_SEQ"] = DBNull.Value;
                codeRow["CD_TREE_DEPTH"] = DBNull.Value;
                App.dbCmdHelper.mChristCode_Insert(codeRow, insertKey);
            };

            ChurchManager.Library.ChristCodeDefine codeDefine;
            DataView defineView;

            // 성별
            defineView = selectDefine("CDD_SEQ = 1");
            if (defineView != null)
            {
                if (defineView[0].Row["CCD_SHOW_MANAGE"] as bool? == true)
                {
                    codeDefine = new ChurchManager.Library.ChristCodeDefine();
                    codeDefine._CDD_SEQ = "1";
                    codeDefine._CCD_CAN_DELETE = false;
                    codeDefine._CCD_CAN_PDELETE = false;
                    codeDefine._CCD_CAN_USED = true;
                    codeDefine._CDD_SHOW_MANAGE = false;
                    codeDefine._CDD_TYPE = "1";
                    codeDefine._CDD_SORT_NO = "1";
                    codeDefine._CDD_TEXT = "성별";
                    App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);
                }
            }

            // 달력명칭
            defineView = selectDefine("CDD_SEQ = 6");
            if (defineView != null)
            {
                if (defineView[0].Row["CCD_SHOW_MANAGE"] as bool? == true)
                {
                    codeDefine = new ChurchManager.Library.ChristCodeDefine();
                    codeDefine._CDD_SEQ = "6";
                    codeDefine._CCD_CAN_DELETE = false;
                    codeDefine._CCD_CAN_PDELETE = false;
                    codeDefine._CCD_CAN_USED = true;
                    codeDefine._CDD_SHOW_MANAGE = false;
                    codeDefine._CDD_TYPE = "1";
                    codeDefine._CDD_SORT_NO = "2";
                    codeDefine._CDD_TEXT = "달력명칭";
                    App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);
                }
            }

            // 생일(달력)명칭
            defineView = selectDefine("CDD_SEQ = 31");
            if (defineView != null)
            {
                if (defineView[0].Row["CCD_SHOW_MANAGE"] as bool? == true)
                {
                    codeDefine = new ChurchManager.Library.ChristCodeDefine();
                    codeDefine._CDD_SEQ = "31";
                    codeDefine._CCD_CAN_DELETE = false;
                    codeDefine._CCD_CAN_PDELETE = false;
                    codeDefine._CCD_CAN_USED = true;
                    codeDefine._CDD_SHOW_MANAGE = false;
                    codeDefine._CDD_TYPE = "1";
                    codeDefine._CDD_SORT_NO = "3";
                    codeDefine._CDD_TEXT = "생일(달력)명칭";
                    App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);
                }
            }

            // 결혼여부
            defineView = selectDefine("CDD_SEQ = 6");
            if (defineView != null)
            {
                codeDefine = new ChurchManager.Library.ChristCodeDefine();
                codeDefine._CDD_SEQ = "6";
                codeDefine._CDD_TYPE = "1";
                codeDefine._CDD_SORT_NO = "4";
                codeDefine._CDD_TEXT = "결혼여부";
                App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);
            }

            defineView = selectDefine("CDD_SEQ = 2");
            if (defineView != null)
            {
                codeDefine = new ChurchManager.Library.ChristCodeDefine();
                codeDefine._CDD_SEQ = "2";
                codeDefine._CDD_TYPE = "1";
                codeDefine._CDD_SORT_NO = "5";
                App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);
            }

            defineView = selectDefine("CDD_SEQ = 3");
            if (defineView != null)
            {
                codeDefine = new ChurchManager.Library.ChristCodeDefine();
                codeDefine._CDD_SEQ = "3";
                codeDefine._CDD_TYPE = "1";
                codeDefine._CDD_SORT_NO = "6";
                App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);
            }

            defineView = selectDefine("CDD_SEQ = 12");
            if (needUsedUpdate(defineView))
            {
                codeDefine = new ChurchManager.Library.ChristCodeDefine();
                codeDefine._CDD_SEQ = "12";
                codeDefine._CCD_CAN_USED = false;
                codeDefine._CDD_SHOW_MANAGE = false;
                App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);
            }

            // 교회조직
            defineView = selectDefine("CDD_SEQ = 15");
            if (needUsedUpdate(defineView))
            {
                codeDefine = new ChurchManager.Library.ChristCodeDefine();
                codeDefine._CDD_SEQ = "15";
                codeDefine._CDD_TEXT = "교회조직";
                App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);
            }

            // 주택종류
            defineView = selectDefine("CDD_SEQ = 30");
            if (needUsedUpdate(defineView))
            {
                codeDefine = new ChurchManager.Library.ChristCodeDefine();
                codeDefine._CDD_SEQ = "30";
                codeDefine._CCD_CAN_DELETE = true;
                codeDefine._CCD_CAN_PDELETE = true;
                codeDefine._CCD_CAN_USED = true;
                codeDefine._CDD_SHOW_MANAGE = true;
                codeDefine._CDD_TYPE = "2";
                codeDefine._CDD_SORT_NO = "7";
                codeDefine._CDD_TEXT = "주택종류";
                App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);
            }

            // 차량종류
            defineView = selectDefine("CDD_SEQ = 33");
            if (defineView == null || defineView.Count == 0)
            {
                App.dbCmdHelper.mChristCodeDefine_Insert_Value("33", "HCT", "차량종류", "HCT01", 1);

                string[] carTexts = { "경차", "소형차", "중형차", "대형차", "승합차", "트럭", "버스", "특수차량", "차량없음", "기타", "선택안함" };
                int[] carSorts = { 1, 2, 3, 4, 5, 5, 5, 5, 5, 5, 5 };
                for (int i = 0; i < carTexts.Length; i++)
                {
                    insertCode("HCT01", 33, carTexts[i], carSorts[i], "HCT01");
                }
            }
            codeDefine = new ChurchManager.Library.ChristCodeDefine();
            codeDefine._CDD_SEQ = "33";
            codeDefine._CCD_CAN_DELETE = true;
            codeDefine._CCD_CAN_PDELETE = true;
            codeDefine._CCD_CAN_USED = true;
            codeDefine._CDD_SHOW_MANAGE = true;
            codeDefine._CDD_TYPE = "2";
            codeDefine._CDD_SORT_NO = "8";
            codeDefine._CDD_TEXT = "차량종류";
            App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);

            // 학력
            defineView = selectDefine("CDD_SEQ = 4");
            if (defineView != null && defineView.Count > 0)
            {
                codeDefine = new ChurchManager.Library.ChristCodeDefine();
                codeDefine._CDD_SEQ = "4";
                codeDefine._CCD_CAN_DELETE = true;
                codeDefine._CCD_CAN_PDELETE = true;
                codeDefine._CCD_CAN_USED = true;
                codeDefine._CDD_SHOW_MANAGE = true;
                codeDefine._CDD_TYPE = "2";
                codeDefine._CDD_SORT_NO = "9";
                codeDefine._CDD_TEXT = "학력";
                App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);
            }

            // 직종
            defineView = selectDefine("CDD_SEQ = 5");
            if (defineView != null && defineView.Count > 0)
            {
                codeDefine = new ChurchManager.Library.ChristCodeDefine();
                codeDefine._CDD_SEQ = "5";
                codeDefine._CCD_CAN_DELETE = true;
                codeDefine._CCD_CAN_PDELETE = true;
                codeDefine._CCD_CAN_USED = true;
                codeDefine._CDD_SHOW_MANAGE = true;
                codeDefine._CDD_TYPE = "2";
                codeDefine._CDD_SORT_NO = "10";
                codeDefine._CDD_TEXT = "직종";
                App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);
            }

            // 예배구분(이전)
            defineView = selectDefine("CDD_SEQ = 26");
            if (defineView != null)
            {
                if (defineView[0].Row["CCD_SHOW_MANAGE"] as bool? == true)
                {
                    codeDefine = new ChurchManager.Library.ChristCodeDefine();
                    codeDefine._CDD_SEQ = "26";
                    codeDefine._CCD_CAN_DELETE = true;
                    codeDefine._CCD_CAN_PDELETE = true;
                    codeDefine._CCD_CAN_USED = true;
                    codeDefine._CDD_SHOW_MANAGE = false;
                    codeDefine._CDD_TYPE = "7";
                    codeDefine._CDD_SORT_NO = "2";
                    codeDefine._CDD_TEXT = "예배구분";
                    App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);
                }
            }

            // 예배구분
            defineView = selectDefine("CDD_SEQ = 34");
            if (defineView == null || defineView.Count == 0)
            {
                App.dbCmdHelper.mChristCodeDefine_Insert_Value("34", "WT", "예배구분", "WT01", 1);
                insertCode("WT010", 34, "정기예배", 1, "WT01");
                insertCode("WT020", 34, "특별예배", 2, "WT01");
            }
            codeDefine = new ChurchManager.Library.ChristCodeDefine();
            codeDefine._CDD_SEQ = "34";
            codeDefine._CCD_CAN_DELETE = false;
            codeDefine._CCD_CAN_PDELETE = false;
            codeDefine._CCD_CAN_USED = true;
            codeDefine._CDD_SHOW_MANAGE = false;
            codeDefine._CDD_TYPE = "11";
            codeDefine._CDD_SORT_NO = "1";
            codeDefine._CDD_TEXT = "예배구분";
            App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);

            // 예배조직구분
            defineView = selectDefine("CDD_SEQ = 35");
            if (defineView == null || defineView.Count == 0)
            {
                App.dbCmdHelper.mChristCodeDefine_Insert_Value("35", "WD", "예배조직구분", "WD01", 1);
                insertCode("WD010", 35, "일반예배", 1, "WD01");
                insertCode("WD020", 35, "조직예배", 2, "WD01");
            }
            codeDefine = new ChurchManager.Library.ChristCodeDefine();
            codeDefine._CDD_SEQ = "35";
            codeDefine._CCD_CAN_DELETE = false;
            codeDefine._CCD_CAN_PDELETE = false;
            codeDefine._CCD_CAN_USED = true;
            codeDefine._CDD_SHOW_MANAGE = false;
            codeDefine._CDD_TYPE = "11";
            codeDefine._CDD_SORT_NO = "2";
            codeDefine._CDD_TEXT = "예배조직구분";
            App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);

            // 예배출석유형
            defineView = selectDefine("CDD_SEQ = 36");
            if (defineView == null || defineView.Count == 0)
            {
                App.dbCmdHelper.mChristCodeDefine_Insert_Value("36", "WAT", "예배출석유형", "WAT1", 1);
                insertCode("WAT01", 36, "현장출석", 1, "WAT1");
                insertCode("WAT02", 36, "온라인출석", 2, "WAT1");
                insertCode("WAT03", 36, "현장+온라인출석", 3, "WAT1");
            }
            codeDefine = new ChurchManager.Library.ChristCodeDefine();
            codeDefine._CDD_SEQ = "36";
            codeDefine._CCD_CAN_DELETE = false;
            codeDefine._CCD_CAN_PDELETE = false;
            codeDefine._CCD_CAN_USED = true;
            codeDefine._CDD_SHOW_MANAGE = false;
            codeDefine._CDD_TYPE = "11";
            codeDefine._CDD_SORT_NO = "2";
            codeDefine._CDD_TEXT = "예배출석유형";
            App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);

            // 예배출석체크자
            defineView = selectDefine("CDD_SEQ = 37");
            if (defineView == null || defineView.Count == 0)
            {
                App.dbCmdHelper.mChristCodeDefine_Insert_Value("37", "WAU", "예배출석유형", "WAU1", 1);
                insertCode("WAU01", 37, "자동", 1, "WAU1");
                insertCode("WAU02", 37, "관리자", 2, "WAU1");
                insertCode("WAU03", 37, "부관리자", 3, "WAU1");
            }
            codeDefine = new ChurchManager.Library.ChristCodeDefine();
            codeDefine._CDD_SEQ = "37";
            codeDefine._CCD_CAN_DELETE = false;
            codeDefine._CCD_CAN_PDELETE = false;
            codeDefine._CCD_CAN_USED = true;
            codeDefine._CDD_SHOW_MANAGE = false;
            codeDefine._CDD_TYPE = "11";
            codeDefine._CDD_SORT_NO = "3";
            codeDefine._CDD_TEXT = "예배출석체크자";
            App.dbCmdHelper.mChristCodeDefine_Update(codeDefine);

            App.dsUcmsSys.Tables["CHRIST_CODE_DEFINE"].Clear();
            App.dsUcmsSys.Tables["CHRIST_CODE"].Clear();
            App.dbCmdHelper.mChristCode_Fill(App.dsUcmsSys);
        }


        //**************************************************
        // mSystem_DB_Budget_CHeck_Update()
        //********************************************************************
        private void mSystem_DB_Budget_CHeck_Update()
        {
            ChurchManager.Library.DsUCMS.CODE_DEFINEDataTable codeTable = new ChurchManager.Library.DsUCMS.CODE_DEFINEDataTable();
            codeTable.Clear();
            App.dbCmdHelper.mCodeDefine_Select(codeTable, null, "BGDAYMONTH", null, null);

            if (codeTable == null || codeTable.Rows.Count < 1)
            {
                DateTime? defaultDate = new DateTime(2000, 1, 1);
                App.dbCmdHelper.mCodeDefine_Insert("BGDAYMONTH", "회계기준일", null, "예산 회계기준일에서 사용", defaultDate, null, true, null);
                codeTable.Clear();
                App.dbCmdHelper.mCodeDefine_Select(codeTable, null, "BGDAYMONTH", null, null);
            }

            if (codeTable == null || codeTable.Rows.Count < 1)
            {
                MessageBox.Show("필수 데이터를 생성할수 없습니다.[예산기준일]\n고객센터에 문의하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Hand);
                CommUtility.f_App_Terminate_Exit();
                return;
            }

            DateTime budgetBaseDate = DateTime.Parse(codeTable.Rows[0]["CD_DATE"].ToString());
            App._BudgetDefineDateStart = new DateTime(App.appDateTimeNowInit.Year, budgetBaseDate.Month, budgetBaseDate.Day);
            App._BudgetDefineDateEnd = App._BudgetDefineDateStart.AddMonths(12).AddDays(-1);
            App._BudgetDefineDiffYear = 0;

            if (App._BudgetDefineDateStart.Year < App._BudgetDefineDateEnd.Year)
            {
                App._BudgetDefineDateStart = App._BudgetDefineDateStart.AddYears(-1);
                App._BudgetDefineDateEnd = App._BudgetDefineDateEnd.AddYears(-1);
                App._BudgetDefineDiffYear = -1;
            }
        }


        //**************************************************
        // mSystem_DB_CurrencyPoint_CHeck_Update()
        //********************************************************************
        private void mSystem_DB_CurrencyPoint_CHeck_Update()
        {
            ChurchManager.Library.DsUCMS.CODE_DEFINEDataTable codeTable = new ChurchManager.Library.DsUCMS.CODE_DEFINEDataTable();
            codeTable.Clear();
            App.dbCmdHelper.mCodeDefine_Select(codeTable, null, "FCPOINT", null, null);

            if (codeTable == null || codeTable.Rows.Count < 1)
            {
                App.dbCmdHelper.mCodeDefine_Insert("FCPOINT", "0", null, "화폐단위 소수점에서 사용", null, null, true, null);
                codeTable.Clear();
                App.dbCmdHelper.mCodeDefine_Select(codeTable, null, "FCPOINT", null, null);
            }

            if (codeTable == null || codeTable.Rows.Count < 1)
            {
                MessageBox.Show("필수 데이터를 생성할수 없습니다.[화폐단위 소수점]\n고객센터에 문의하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Hand);
                CommUtility.f_App_Terminate_Exit();
                return;
            }

            App._CurrencyPoint = codeTable.Rows[0]["CD_TEXT"].ToString();
        }


        //**************************************************
        // mSystem_DB_LiteM8Certi_CHeck_Update_Select()
        //********************************************************************
        private string[] mSystem_DB_LiteM8Certi_CHeck_Update_Select()
        {
            string[] _return = new string[2];

            ChurchManager.Library.DsUCMS.CODE_DEFINEDataTable codeTable = new ChurchManager.Library.DsUCMS.CODE_DEFINEDataTable();
            codeTable.Clear();
            App.dbCmdHelper.mCodeDefine_Select(codeTable, null, "LITEM8AUTH", null, null);

            if (codeTable == null || codeTable.Rows.Count < 1)
            {
                App.dbCmdHelper.mCodeDefine_Insert("LITEM8AUTH", "0", null, "Lite M8 Auth 인증정보", null, null, true, null);
                codeTable.Clear();
                App.dbCmdHelper.mCodeDefine_Select(codeTable, null, "LITEM8AUTH", null, null);
            }

            if (codeTable == null || codeTable.Rows.Count < 1)
            {
                MessageBox.Show("필수 데이터가 없습니다.[사용자 인증 M8:145] \n고객센터에 문의하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Hand);
                CommUtility.f_App_Terminate_Exit();
                return _return;
            }

            if (codeTable.Rows[0]["CD_ADD_BOB1"] != null && codeTable.Rows[0]["CD_ADD_BOB1"] != DBNull.Value)
            {
                _return[0] = codeTable.Rows[0]["CD_ADD_BOB1"].ToString();
            }
            if (codeTable.Rows[0]["CD_ADD_BOB2"] != null && codeTable.Rows[0]["CD_ADD_BOB2"] != DBNull.Value)
            {
                _return[1] = codeTable.Rows[0]["CD_ADD_BOB2"].ToString();
            }

            return _return;
        }

        #endregion



        #region 프로그램 종료시

        private void DXRibbonWindow_Closing(object sender, CancelEventArgs e)
        {
            if (App.ThisDeEnd == false)
            {
                if (App.ThisReStart == false)
                {
                    #region 종료물음

                    ArrayList isCheck = new ArrayList();

                    switch (App.ThisVersion)
                    {
                        case SystemVersion.CMS2NTG:
                        case SystemVersion.CMS2NTA:
                            ChurchManager.ViewWindow.WinNetwork._301_WinAppExit _win = new ViewWindow.WinNetwork._301_WinAppExit(isCheck);
                            this.IsEnabled = false;
                            try
                            {
                                _win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                                _win.ShowDialog();
                                if (isCheck[0] as bool? == false)
                                {
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            finally
                            {
                                this.IsEnabled = true;
                            }
                            break;

                        case SystemVersion.Lite:
                        case SystemVersion.CMS2DEMO:
                        case SystemVersion.CMS2FREE:
                        case SystemVersion.CMS2LP:
                        case SystemVersion.CMS2LM:
                        default:
                            ChurchManager.ViewWindow.WinEmbed._2201_AppExit_Comfirm _win1 = new ViewWindow.WinEmbed._2201_AppExit_Comfirm(isCheck);

                            this.IsEnabled = false;
                            try
                            {
                                _win1.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                                _win1.ShowDialog();
                            }
                            finally
                            {
                                this.IsEnabled = true;
                            }
                            break;
                    }



                    if (isCheck.Count > 0 && (bool)isCheck[0] == false)
                    {
                        e.Cancel = true;
                        return;
                    }
                    #endregion

                    CommUtility.f_App_Terminate_Shutdown();
                }
            }
            else
            {
                CommUtility.f_App_Terminate_Shutdown();
            }
        }
        #endregion





        //**************************************************
        // 프로그램 테마설정
        //********************************************************************
        #region 프로그램 테마설정


        //**************************************************
        // dxTheme Setting
        //********************************************************************
        internal string ucms_dxTheme_Get_name()
        {
            // 설정정보를 가져와서 사용한다.
            string pFolder = System.IO.Directory.GetCurrentDirectory();
            string pXmlFile = "ApplicationThemeInfo.xml";
            string pAllFile = pFolder + @"\" + pXmlFile;
            
            if ( System.IO.File.Exists( pAllFile) == false)
            {
                return "";
            }


            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(pFolder + @"\" + pXmlFile);
            System.Xml.XmlElement xmlRoot = xmlDoc.DocumentElement;
            System.Xml.XmlElement xmlItem = (System.Xml.XmlElement)xmlRoot.FirstChild;
            System.Xml.XmlAttributeCollection attr = xmlItem.Attributes;

            if (attr["dxtheme_name"] == null || string.IsNullOrWhiteSpace(attr["dxtheme_name"].InnerText))
            {
                return "";
            }
          

            return attr["dxtheme_name"].InnerText;
        }


        internal void ucms_dxTheme_Set_name(string strDxTheme)
        {
            if (strDxTheme == null)
            {
                strDxTheme = "";
            }
            else
            {
                strDxTheme = strDxTheme.Trim();
            }


            // 파일 경로 확인
            string pFolder = System.IO.Directory.GetCurrentDirectory();
            string pXmlFile = "ApplicationThemeInfo.xml";

            System.Xml.XmlWriterSettings xmlWritterSet = new System.Xml.XmlWriterSettings();
            xmlWritterSet.Indent = true;
            xmlWritterSet.Encoding = System.Text.Encoding.UTF8;
            xmlWritterSet.CloseOutput = true;
            System.Xml.XmlWriter xml1 = System.Xml.XmlWriter.Create(pFolder + @"\" + pXmlFile, xmlWritterSet);

            xml1.WriteStartDocument();
            xml1.WriteStartElement("ApplicationInfo");


            xml1.WriteStartElement("AppDxThemeInfo");
            xml1.WriteAttributeString("dxtheme_name", strDxTheme);
            xml1.WriteEndElement();

            xml1.WriteEndElement();
            xml1.WriteEndDocument();
            xml1.Flush();

            if (xml1.WriteState != System.Xml.WriteState.Closed)
            {
                xml1.Close();
            }
        }






        #endregion
    }
}
