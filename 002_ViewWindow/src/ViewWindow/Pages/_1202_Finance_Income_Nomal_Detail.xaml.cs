/*
 * Edits or deletes one income row held in a list table, using a date field, an account lookup, an
 * amount field and a comment field. The host calls m_Init_Data to set the amount mask and fill the
 * account lookup, then m_Init_ControlValue to bind a row. That row and its list stay in fields
 * that the update, delete and refresh handlers share. Update checks the inputs, writes them into
 * the row inside an edit and sends the row to the database helper. Delete removes the row from the
 * database and from the list, then hides this control or its parent frame.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using DevExpress.Xpf.WindowsUI;

namespace ChurchManager.ViewWindow.Pages {
	/// <summary>
	/// 1202_Finance_Income_Nomal_Detail.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class _1202_Finance_Income_Nomal_Detail : UserControl {
		
		/// <summary>
		/// When not null, closing hides this object after casting it to NavigationFrame, so it must
		/// be a NavigationFrame.
		/// </summary>
		Object obj_Parent;
		/// <summary>
		/// Both fields are set by m_Init_ControlValue and stay null until then; update and delete
		/// read tbl_Row without a null check, so a row must be bound first.
		/// </summary>
		System.Data.DataTable tbl_List;
		System.Data.DataRow tbl_Row;
		
		public _1202_Finance_Income_Nomal_Detail( Object argParent ) {
			this.InitializeComponent();
			
			// The test is true for any non-null argument, so only a null argument leaves
			// obj_Parent null and makes closing collapse this control itself.
			if( argParent is Object ) {
				this.obj_Parent = argParent;
			} else {
				argParent = null;
			}
		}
		
		#region [ ㅡ ㅡ ㅡ ㅡ ○ 코드 관리영역 ] :-----------------------------------------------------------------------
		
		#region [ 컨트롤 초기화 ]
		/// <summary>
		/// Parses App._CurrencyPoint as the default amount. If the given code table is null or has
		/// no rows, account codes are loaded into a new table with the CHRIST_CODE schema.
		/// </summary>
		internal void m_Init_Data( System.Data.DataTable arg_importCodeTable ) {
			this.textEdit_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
			this.textEdit_AMOUNT.EditValue = decimal.Parse( App._CurrencyPoint );
			
			System.Data.DataTable dt = arg_importCodeTable;
			if( dt == null || dt.Rows.Count < 1 ) {
				// Clone copies only the columns, so the tree select fills an empty table of the
				// right shape.
				dt = App.dsUcmsSys.Tables[ "CHRIST_CODE" ].Clone();
				dt.Clear();
				App.dbCmdHelper.mChristCode_TreeSelect( dt , false , true , false , 18 );
			}
			this.lookUpEditAccount.ItemsSource = dt.DefaultView;
		}
		internal void m_Init_Control() {
			// Takes today's date from the database helper, not the local clock, and stores it in
			// the shared App value as well.
			App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
			this.dateEdit_IN_DATE.EditValue = App.appDateTimeNowInit;
			
			this.lookUpEditAccount.SelectedIndex = -1;
			this.textEdit_AMOUNT.EditValue = decimal.Parse( App._CurrencyPoint );
			this.textEdit_FO_COMMENT.Text = "";
		}
		/// <summary>
		/// A null row shows a notice and closes the view instead of binding.
		/// </summary>
		internal void m_Init_ControlValue( System.Data.DataTable arg_ListTable , System.Data.DataRow arg_ItemTableRow ) {
			if( arg_ItemTableRow == null ) {
				MessageBox.Show( "수정할 데이터가 없습니다." , "안내" , MessageBoxButton.OK , MessageBoxImage.Asterisk );
				this.button_Modify_Close_Click( null , null );
				return;
			}
			this.tbl_List = arg_ListTable;
			this.tbl_Row = arg_ItemTableRow;
			
			// The as-casts give null for DBNull, so a missing date or comment leaves the field
			// empty instead of throwing.
			this.dateEdit_IN_DATE.EditValue					= tbl_Row[ "FI_IN_DATE" ]				as DateTime?;
			this.lookUpEditAccount.EditValue				= tbl_Row[ "FI_ACCOUNT" ];
			this.textEdit_FO_COMMENT.Text					= tbl_Row[ "FI_COMMENT" ]				as String;
			this.textEdit_AMOUNT.EditValue					= tbl_Row[ "FI_AMOUNT" ];
		}
		#endregion
		
		#region [ 함수 ]
		/// <summary>
		/// Throws when FI_SEQ is blank. The caller turns that into an error message, and a negative
		/// result from the helper becomes false.
		/// </summary>
		private bool mUser_Offering_Delete() {
			if( string.IsNullOrWhiteSpace( tbl_Row[ "FI_SEQ" ].ToString() ) ) {
				throw new Exception( "[번호를 확인할수 없습니다.]\n 삭제할수 없는 데이터입니다.\n재 조회후 다시 시도하여 주세요.\n" );
			}
			
			int intResult = -1;
			// Apostrophes are stripped from the key before it is passed to the helper.
			intResult = App.dbCmdHelper.mFinance_Import_Delete( tbl_Row[ "FI_SEQ" ].ToString().Trim().Replace( "'" , "" ) , true );
			if( intResult < 0 ) {
				return false;
			}
			
			return true;
		}
		/// <summary>
		/// Returns true or throws; it never returns false.
		/// </summary>
		private bool mUser_Offering_Update() {
			long intResult = -1;
			
			App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
			// Opening an edit lets CancelEdit in the catch put back the row's earlier values if
			// any assignment or the database call fails.
			tbl_Row.BeginEdit();
			
			try {
				tbl_Row[ "FI_IN_DATE" ] 					= dateEdit_IN_DATE.DateTime;
				
				tbl_Row[ "FI_IMPORT_TYPE" ]					= 734;
				if( textEdit_AMOUNT.EditValue == null || string.IsNullOrWhiteSpace( textEdit_AMOUNT.EditValue.ToString() ) ) {
					tbl_Row[ "FI_AMOUNT" ] 					= 0.00M;
				} else {
					// Direct cast: EditValue must already be a decimal, which validation also
					// assumes.
					tbl_Row[ "FI_AMOUNT" ] 					= 	(decimal)textEdit_AMOUNT.EditValue;
				}
				if( lookUpEditAccount.SelectedItem == null ) {
					tbl_Row[ "FI_ACCOUNT" ] 					= DBNull.Value;
					tbl_Row[ "EXT_FI_ACCOUNT_FULL_TEXT" ] 		= DBNull.Value;
				} else {
					// SelectedItem is a DataRowView because the lookup's ItemsSource is a
					// DataView.
					System.Data.DataRow dr_1 = ( (System.Data.DataRowView)lookUpEditAccount.SelectedItem ).Row;
					tbl_Row[ "FI_ACCOUNT" ] 					= dr_1[ "CD_SEQ" ];
					string str_Temp_3 = "";
					if( dr_1[ "EXT_CD_TEXT" ] != null && dr_1[ "EXT_CD_TEXT" ] != DBNull.Value ) {
						str_Temp_3 = dr_1[ "EXT_CD_TEXT" ].ToString();
					}
					// A missing or blank code text is stored as DBNull rather than an empty
					// string.
					if( str_Temp_3 == null || string.IsNullOrWhiteSpace( str_Temp_3 ) ) {
						tbl_Row[ "EXT_FI_ACCOUNT_FULL_TEXT" ] = DBNull.Value;
					} else {
						tbl_Row[ "EXT_FI_ACCOUNT_FULL_TEXT" ] 	= str_Temp_3;
					}
				}
				if( string.IsNullOrWhiteSpace( textEdit_FO_COMMENT.Text ) ) {
					tbl_Row[ "FI_COMMENT" ] 					= DBNull.Value;
				} else {
					tbl_Row[ "FI_COMMENT" ] 					= textEdit_FO_COMMENT.Text.Trim();
				}
				
				
				tbl_Row[ "FI_WORSHIP_SEQ" ]					= DBNull.Value;
				tbl_Row[ "FI_MOD_TIMESTAMP" ]				= App.appDateTimeNowInit;
				tbl_Row[ "FI_MOD_ADM_SEQ" ]					= 0;
				
				intResult = App.dbCmdHelper.mFinance_Import_Update( tbl_Row );
				// A negative result is raised as an exception so the catch block cancels the edit.
				if( intResult < 0 ) {
					throw new Exception( "데이터를 수정하지 못하였습니다. [NE001]" );
				}
				
				
				tbl_Row.EndEdit();
			} catch( Exception ex ) {
				tbl_Row.CancelEdit();
				// Rethrown with the same message; the click handler shows it to the user.
				throw new Exception( ex.Message , ex );
			} 
			
			return true;
		}
		#endregion
		
		/// <summary>
		/// Drops the references so the list and row are not held after closing.
		/// </summary>
		private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			this.tbl_List = null;
			this.tbl_Row = null;
		}
		
		private void button_Delete_Click(object sender, RoutedEventArgs e) {
			// The confirmation defaults to No, so only an explicit Yes deletes.
			MessageBoxResult dr_Result = MessageBox.Show( "삭제하시겠습니까?" , "" , MessageBoxButton.YesNo , MessageBoxImage.Question , MessageBoxResult.No );
			if( dr_Result != MessageBoxResult.Yes ) {
				return;
			}
			// The click handler already runs on the UI thread, so Invoke runs the delegate
			// synchronously here.
			this.Dispatcher.Invoke( new ThreadStart(()=>{
				                       	try {
				                       		
				                       		if( this.mUser_Offering_Delete() ) {
				                       			MessageBox.Show( "삭제되었습니다." , "완료" , MessageBoxButton.OK , MessageBoxImage.None );
				                       			// The row is removed from the list only when both
				                       			// are present and the list has rows; the view then
				                       			// closes.
				                       			if( this.tbl_List != null && this.tbl_List.Rows.Count > 0 && this.tbl_Row != null ) {
				                       				this.tbl_List.Rows.Remove( this.tbl_Row );
				                       			}
				                       			this.button_Modify_Close_Click( null , null );
				                       		} else {
				                       			MessageBox.Show( "실패하였습니다.\n내용을 확인후 다시 시도하여 주세요." , "" , MessageBoxButton.OK , MessageBoxImage.None );
				                       		}
				                       		
				                       	} catch( Exception ex ) {
				                       		MessageBox.Show( "실패하였습니다.\n에러를 확인 하신후 다시 시도하여 주세요.\n\n" + ex.Message , "" , MessageBoxButton.OK , MessageBoxImage.Hand );
				                       	}
				                       } ) , DispatcherPriority.Normal );
		}
		
		private void button_Update_Click(object sender, RoutedEventArgs e) {
			// The update runs only when every input check passes.
			if( !this.fm_CheckValide_Update() )
				return;
			
			this.Dispatcher.Invoke( new ThreadStart(()=>{
				                       	try {
				                       		
				                       		bool intResult = this.mUser_Offering_Update();
				                       		
				                       		if( intResult ) {
				                       			MessageBox.Show( "수정되었습니다." , "" , MessageBoxButton.OK , MessageBoxImage.None );
				                       		} else {
				                       			MessageBox.Show( "실패하였습니다.\n내용을 확인후 다시 시도하여 주세요." , "" , MessageBoxButton.OK , MessageBoxImage.None );
				                       		}
				                       	} catch( Exception ex ) {
				                       		MessageBox.Show( "실패하였습니다.\n에러를 확인 하신후 다시 시도하여 주세요.\n\n" + ex.Message , "" , MessageBoxButton.OK , MessageBoxImage.Hand );
				                       	}
				                       } ) , DispatcherPriority.Normal );
		}
		
		#region [ 입력체크 ]
		/// <summary>
		/// Checks run in this order: date, account, amount present, amount not negative. The first
		/// failure shows a message, focuses that field and stops.
		/// </summary>
		private bool fm_CheckValide_Update() {
			// 일자
			if( string.IsNullOrWhiteSpace( this.dateEdit_IN_DATE.Text ) ) {
				MessageBox.Show( "등록 일자를 선택하여 주세요" , "[일자]" , MessageBoxButton.OK , MessageBoxImage.Warning );
				this.dateEdit_IN_DATE.Focus();
				return false;
			} else {
				DateTime dtTemp = this.dateEdit_IN_DATE.DateTime;
			}
			
			// 계정 
			if( this.lookUpEditAccount.SelectedItem == null ) {
				MessageBox.Show( "헌금 계정을 선택하여 주세요" , "[헌금]" , MessageBoxButton.OK , MessageBoxImage.Warning );
				this.lookUpEditAccount.Focus();
				return false;
			}
			
			
			// 금액
			if( this.textEdit_AMOUNT.EditValue == null || string.IsNullOrWhiteSpace( this.textEdit_AMOUNT.EditValue.ToString() ) ) {
				MessageBox.Show( "금액을 입력하여 주세요" );
				this.textEdit_AMOUNT.Focus();
				return false;
			}
			// 음수인지 체크 
			if( (decimal)this.textEdit_AMOUNT.EditValue < 0.00M ) {
				MessageBox.Show( "음수는 입력하실수 없습니다." );
				this.textEdit_AMOUNT.Focus();
				return false;
			}
			return true;
		}
		#endregion
		
		private void textEdit_AMOUNT_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
			// Pressing Enter in the amount field submits the update.
			if( e.Key == Key.Return && e.KeyStates != KeyStates.Toggled ) {
				this.button_Update_Click( null , null );
			}
		}
		/// <summary>
		/// Adds the button's CommandParameter to the amount. An empty amount becomes 0 and nothing
		/// is added; a parameter of 0 resets the amount to 0. For example, 5000 plus a parameter of
		/// 10000 gives 15000. A sum of 10^15 or more is ignored and the old value stays.
		/// </summary>
		private void button_add_Amount( object sender , RoutedEventArgs e ) {
			// 현재 값 
			if( this.textEdit_AMOUNT.EditValue == null || string.IsNullOrWhiteSpace( this.textEdit_AMOUNT.EditValue.ToString() ) ) {
				this.textEdit_AMOUNT.EditValue = 0.00M;
				return;
			}
			
			decimal decTemp_sum = decimal.Parse( this.textEdit_AMOUNT.EditValue.ToString() );
			decimal decTemp_add = 0.00M;
			Object objTemp = ( (Button)sender ).CommandParameter;
			if( objTemp != null ) {
				decTemp_add = decimal.Parse( objTemp.ToString() );
			}
			if( decTemp_add == 0.00M ) {
				this.textEdit_AMOUNT.EditValue = decTemp_add;
			} else {
				// 합산 
				decTemp_sum += decTemp_add;
				// 맥시멈 넘는지 확인 
				if( decTemp_sum >= 1000000000000000.00M )
					return;
				this.textEdit_AMOUNT.EditValue = decTemp_sum;
			}
		}
		
		private void buttonInfo_Clear_AccountEdit_Click(object sender, RoutedEventArgs e) {
			this.lookUpEditAccount.SelectedIndex = -1;
			this.lookUpEditAccount.EditValue = null;
		}
		
		private void button_Close(object sender, RoutedEventArgs e) {
			this.button_Modify_Close_Click( null , null );
		}
		/// <summary>
		/// Hides the parent frame when there is one; otherwise it collapses this control.
		/// </summary>
		private void button_Modify_Close_Click(object sender, RoutedEventArgs e) {
			if( this.obj_Parent == null ) {
				this.Visibility = Visibility.Collapsed;
				return;
			}
			
			NavigationFrame navframe = (NavigationFrame)this.obj_Parent;
			navframe.Visibility = Visibility.Collapsed;
		}
		
		
		/// <summary>
		/// Resets the fields, then rebinds from tbl_Row. After a failed update the row holds its
		/// earlier values again because of CancelEdit. The control stays disabled during the reload
		/// and is always re-enabled in finally.
		/// </summary>
		private void button_c_reflash_In_Click(object sender, RoutedEventArgs e) {
			try {
				this.IsEnabled = false;
				this.Dispatcher.BeginInvoke( new ThreadStart(()=>{
					                    	}) , DispatcherPriority.ApplicationIdle );
				this.m_Init_Control();
				this.m_Init_ControlValue( this.tbl_List , this.tbl_Row );
			} catch( Exception ex ) {
				throw ex;
			} finally {
				this.IsEnabled = true;
			}
		}
		#endregion
	}
}
