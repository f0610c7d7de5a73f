/*
 * Admin page that manages the member rank rows in YX_UserRank. On first load the YX_FS query value
 * picks the action: toggle the YX_SFSJ flag, delete a rank, or show the add or edit panel. With no
 * YX_FS it lists the ranks in a paged grid. Deleting rank N also drops the entry at position N-1
 * from each product's comma-separated YX_ProDZ list and shifts the higher rank IDs down by one.
 * All SQL goes through the shared Exc_sql helper, which each handler opens before its queries and
 * closes afterwards.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ChangeHope;
using System.Data.SqlClient;

public partial class Admin_YX_user_YX_UserRank : System.Web.UI.Page
{
	/// <summary>
	/// Shared by every handler in one request; each handler calls Open before running SQL and Close
	/// when it is done.
	/// </summary>
	ChangeHope.YX_sql Exc_sql = new ChangeHope.YX_sql();
	/// <summary>
	/// For non-empty input this splits on commas, writes the array object's ToString text to the
	/// response and ends it; otherwise it returns the empty returnStr unchanged.
	/// </summary>
	public string GetStr(string stemp, int CutID)
	{
		string returnStr="";
		string[] st=null;

		try
		{		
			if(stemp!="")
			{

				st=stemp.Split(',');	
				Response.Write(st.ToString());
				Response.End();
			}
		}
		catch
		{

		}

		return returnStr;
	}

	/// <summary>
	/// Splits a comma-separated list into its entries, so "a,,b" gives three entries with an empty
	/// middle one; an empty string gives an empty array, and null makes Split throw, which is
	/// caught, so null also gives an empty array.
	/// </summary>
	public string[] GetTagID(string stemp)
	{

		string[] st=new string[0];

		try
		{		
			if(stemp!="")
			{
				st=stemp.Split(',');	
			}
		}
		catch
		{
			
		}

		return st;
	}
	
	protected void Page_Load(object sender, System.EventArgs e)
	{
		// YX_FS names the action and YX_MID names the target rank row.
		string Fs=Request.QueryString["YX_FS"];
		string YX_MID=Request.QueryString["YX_MID"];
		string strsql="";
		string strsql2="";
		
		if(!IsPostBack)
		{
			
			
			// A missing YX_FS is null, which also passes this test, but it matches none of the
			// action names, so control falls through to the null check below.
			if(Fs!="")
			{				
				
				if(Fs == "SJ")
				{
					Exc_sql.Open();
					// Convert.ToInt16 throws on text that is not a number or is outside the 16-bit
					// range, so only a parsed integer reaches the SQL text.
					strsql="Update YX_UserRank set YX_SFSJ=1 where YX_ID="+Convert.ToInt16(YX_MID);  
					Exc_sql.YX_ExecSql(strsql);
					Exc_sql.Close();
					Response.Redirect("YX_UserRank.aspx");

				}
				if(Fs == "JJ")
				{
					Exc_sql.Open();
					strsql="Update YX_UserRank set YX_SFSJ=0 where YX_ID="+Convert.ToInt16(YX_MID);  
					Exc_sql.YX_ExecSql(strsql);
					Exc_sql.Close();
					Response.Redirect("YX_UserRank.aspx");

				}
				if(Fs == "Del")
				{
					
					Exc_sql.Open();
					// Rank IDs 1 and 2 cannot be deleted: a message is shown and the response ends
					// before anything changes.
					if(Convert.ToInt16(YX_MID)==1||Convert.ToInt16(YX_MID)==2)
					{
						ChangeHope_fc.Show_Msg("该项目不准删除！");
						Response.End();
					}
					string strsql3="select YX_ID,YX_ProDZ from YX_Product";
					SqlDataAdapter Etmp=new SqlDataAdapter(strsql3,Exc_sql.con);
					DataSet ds=new DataSet();
					Etmp.Fill(ds,"TabNew");
					DataTable dt=ds.Tables["TabNew"];
					try
					{
						// Rebuilds each product's list without position YX_MID-1. For example,
						// with YX_MID=2 and YX_ProDZ "10,9.5,9", index 1 is skipped, mrow becomes
						// "10,9," and the trim below gives "10,9".
						for(int d=0;d<dt.Rows.Count;d++)
						{
							DataRow row=dt.Rows[d];
							string strtmp=row[1].ToString();
							string mrow="";
							string[] mytmp=GetTagID(strtmp);
							for(int a=0;a<mytmp.Length;a++)
							{
								
								if(a!=Convert.ToInt32(YX_MID)-1)
								{
									mrow=mrow+mytmp[a]+",";
								}
							}						
							
							if(mrow!="")
							{
								mrow=mrow.Substring(0,mrow.Length-1);
							}
                   
							// Each rebuilt list is saved to its product and echoed to the response
							// before the redirect.
							string Per="update YX_Product set YX_ProDZ='"+mrow+"' where YX_ID="+row[0].ToString();
							Exc_sql.Executesql(Per);
							Response.Write(mrow+"<br>");
						}
						
					}
						
					catch(Exception m)
					{
						Response.Write("有问题啊!!"+ m.Message);
						Response.End();
					}
					// After the delete, higher IDs shift down by one. For example, deleting 3 from
					// ranks 1 to 5 turns the old 4 and 5 into 3 and 4, which matches the shortened
					// product lists.
					strsql="delete from YX_UserRank where YX_ID="+Convert.ToInt16(YX_MID);  
					strsql2="update YX_UserRank set YX_ID=YX_ID-1 where YX_ID >"+Convert.ToInt16(YX_MID);
					Exc_sql.YX_ExecSql(strsql);						
					Exc_sql.YX_ExecSql(strsql2);
					
					Exc_sql.Close();

					Response.Redirect("YX_UserRank.aspx");

				}

				if(Fs=="Add")
				{
					
					Panel2.Visible=true;
					Panel1.Visible =false;
					Panel3.Visible =false;
					// Default values shown in the new-rank form.
					YX_fcurl.Text="10.0";						
					YX_fclxs.Text="0";
					YX_fctel.Text="0";	
									
					
				}
				if(Fs=="Edit")
				{
					 
					Exc_sql.Open();
					Panel2.Visible=false;
					Panel1.Visible =false;
					Panel3.Visible =true;
                    
     
					// Copies the row's fields into the edit panel; CheckBox1 is set only when
					// YX_SFSJ is 1 and is never cleared here.
					strsql ="select * from YX_UserRank where YX_ID="+Convert.ToInt16(YX_MID);                    
					SqlDataReader dr=Exc_sql.Re_dr(strsql);
					if(dr.Read())
					{												
						
                        TextBox1.Text=dr["YX_Rankname"].ToString();
						TextBox2.Text=dr["YX_Zk"].ToString();					
						TextBox3.Text=dr["YX_SJMoney"].ToString();					
						TextBox4.Text=dr["YX_MaxMoney"].ToString();
						if(Convert.ToInt16(dr["YX_SFSJ"])==1)
						{
							CheckBox1.Checked =true ;					
						}
					}
					Exc_sql.Close();

				}
			}
			// Only a request with no YX_FS shows the list panel and binds the grid.
			if(Fs==null)
			{
				Panel2.Visible=false;
				Panel1.Visible =true;
				Panel3.Visible =false;
				bind();
			}
		}
	}
	/// <summary>
	/// Loads every rank, highest ID first, pages the result through datalistbind and binds it to
	/// dg1. Errors are written to the response, and Exc_sql is closed either way.
	/// </summary>
	private void bind()
	{
		
		try
		{
			Exc_sql.Open();
			string strsql="select * from YX_UserRank order by YX_ID desc";			
			ChangeHope.ChangHope_DB DB=new ChangeHope.ChangHope_DB();
			DataSet dst=DB.Db_ds(strsql,"YX_Prodect");
			dg1.DataSource= datalistbind(dst);
			dg1.DataBind();
		}
		catch(Exception m)
		{
			Response.Write(m.Message);
			
		}
		finally
		{
			Exc_sql.Close();
		}		
	}
	
	/// <summary>
	/// Takes the page number from the iPage request value, defaulting to 1. Page 3 gives
	/// CurrentPageIndex 2, which is rows 41 to 60 at 20 rows per page. It also fills in the page
	/// labels and navigation links.
	/// </summary>
	private PagedDataSource datalistbind(DataSet dst)
	{
		PagedDataSource ps=new PagedDataSource();
		ps.DataSource= dst.Tables[0].DefaultView;
		ps.AllowPaging=true;
		ps.PageSize=20;
		int CurrentPage;
		if(Request["iPage"]!=null)
		{    
			CurrentPage=Convert.ToInt32(Request["iPage"]);               
		}  
		else
		{
			CurrentPage=1;
		}
		ps.CurrentPageIndex=CurrentPage-1;
		Label1.Text="当前页：第"+CurrentPage.ToString()+"/"+ps.PageCount+"页";
		Label2.Text="共有"+ps.DataSourceCount+"条记录　"+ps.PageSize+"/页";
      
		// The previous link is set only off the first page and the next link only off the last
		// page; the first and last links are always set.
		if(!ps.IsFirstPage)
		{
			prev.NavigateUrl=Request.CurrentExecutionFilePath+"?iPage="+(CurrentPage-1);
		}
		start.NavigateUrl=Request.CurrentExecutionFilePath+"?iPage=1";
		if(!ps.IsLastPage)
		{
			next.NavigateUrl=Request.CurrentExecutionFilePath+"?ipage="+(CurrentPage+1);
		}
		max.NavigateUrl=Request.CurrentExecutionFilePath+"?iPage="+ps.PageCount;
                        
		if(!IsPostBack)
		{      
			// The page list is filled only on first load, with one item per page whose value is
			// the page number, so postbacks do not add the items twice.
			for(int i=1;i<ps.PageCount+1;i++)
			{
				iPage.Items.Add(new ListItem(i.ToString()+"页",i.ToString()));
			}
		}        

		return ps;   

	}
	/// <summary>
	/// Repeats datalistbind's paging and binds dg1 itself, but takes the page number from the
	/// selected value in the iPage list rather than from the request.
	/// </summary>
	protected void sic(object sender, System.EventArgs e)
	{
		

		string strsql="select * from YX_UserRank order by YX_ID desc";
		
		ChangeHope.ChangHope_DB DB=new ChangeHope.ChangHope_DB();
		DataSet ds=DB.Db_ds(strsql,"loginfo");
		PagedDataSource ps=new PagedDataSource();
		ps.DataSource= ds.Tables[0].DefaultView;
		ps.AllowPaging=true;
		ps.PageSize=20;
		int CurrentPage;
		if(iPage.SelectedValue!=null)
		{    
			CurrentPage=Convert.ToInt32(iPage.SelectedValue);               
		}  
		else
		{
			CurrentPage=1;
		}
		ps.CurrentPageIndex=CurrentPage-1;
		Label1.Text="当前页：第"+CurrentPage.ToString()+"/"+ps.PageCount+"页";
		Label2.Text="共有"+ps.DataSourceCount+"条记录　"+ps.PageSize+"/页";
		
      
		if(!ps.IsFirstPage)
		{
			prev.NavigateUrl=Request.CurrentExecutionFilePath+"?iPage="+(CurrentPage-1);
		}
		start.NavigateUrl=Request.CurrentExecutionFilePath+"?iPage=1";
		if(!ps.IsLastPage)
		{
			next.NavigateUrl=Request.CurrentExecutionFilePath+"?ipage="+(CurrentPage+1);
		}
		max.NavigateUrl=Request.CurrentExecutionFilePath+"?iPage="+ps.PageCount;
                        
		if(!IsPostBack)
		{      
			for(int i=1;i<ps.PageCount+1;i++)
			{
				iPage.Items.Add(new ListItem(i.ToString()+"页",i.ToString()));
			}
		}
		dg1.DataSource= ps;
		dg1.DataBind();
		
	}
	/// <summary>
	/// Reads the YX_ProductClass row with this ID through Exc_sql and returns its YX_ClassName. It
	/// returns an empty string when there is no row or when an error is written to the response.
	/// </summary>
	public string Ret_name(int YX_ID)
	{
		
		string Retstr="";		
		try
		{
			Exc_sql.Open();
			SqlDataReader dr=Exc_sql.Re_dr(YX_ID,"YX_ProductClass");
			if(dr.Read())
			{										
				Retstr=dr["YX_ClassName"].ToString();					
			}					
		}
		catch(Exception m)
		{
			Response.Write(m.Message);
			
		}
		finally
		{
			Exc_sql.Close();
		}		
		return Retstr;
	}

	/// <summary>
	/// Returns a red check mark for 1 and a grey cross for any other value.
	/// </summary>
	public string Ret_stat(int bs)
	{
		string retstr="";
		if(bs==1)
		{
			retstr="<span style='color:red'>√</span>";
		}
		else
		{
			retstr="<span style='color:#cccccc'>×</span>";
		}
		return retstr;
	}
	
	protected void dg1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
	{//鼠标经过改变颜色
		// Header and footer items have ItemIndex -1 and are skipped, so only data rows get the
		// colours and hover handlers.
		if(e.Item.ItemIndex==-1)
		{
			return;
		}
		e.Item.Attributes.Add("bgcolor","#EFFFDA");
		e.Item.Attributes.Add("style","cursor:hand");
		// The key text ends in "=this.style.backgroundColor", so each entry renders as an
		// onMouseOver or onMouseOut handler that sets the row colour to the given value.
		e.Item.Attributes.Add("onMouseOver=this.style.backgroundColor", "#EDEBEF"); 
		e.Item.Attributes.Add("onMouseOut=this.style.backgroundColor", "#F6F6F6");
	}
	protected void Button2_Click(object sender, System.EventArgs e)
	{
		Exc_sql.Open();
		// YX_CH holds the ticked IDs joined by commas. Each one is parsed as an integer, so "3,7"
		// becomes "in (3,7)", no value becomes "in (0)" and a non-numeric entry throws before any
		// delete runs.
		string SQLid=Request.Form["YX_CH"];
		string[] idlist=(SQLid==null?"0":SQLid).Split(',');
		for(int n=0;n<idlist.Length;n++)
		{
			idlist[n]=Convert.ToInt32(idlist[n]).ToString();
		}
		SQLid=string.Join(",",idlist);
		
		string SQLstr="delete from YX_UserRank where YX_ID in ("+SQLid+")";
		Exc_sql.YX_ExecSql(SQLstr);
		Response.Redirect("YX_UserRank.aspx");
		
		Exc_sql.Close();
	}
	/// <summary>
	/// Adds a rank. It rejects a duplicate name, gives the new row ID max+1, inserts it with
	/// parameters, then calls the UpProductDZ procedure with the new discount.
	/// </summary>
	protected void Button1_Click(object sender, System.EventArgs e)
	{
			  
		Exc_sql.Open();
		string YX_fcnamestr=YX_fcname.Text; 
		double YX_fcurlstr=Convert.ToDouble(YX_fcurl.Text);
		double YX_fclxsstr=Convert.ToDouble(YX_fclxs.Text);
		double YX_fctelstr=Convert.ToDouble(YX_fctel.Text);
		int YX_sfsj=0;
		int YX_Nid=0;
		if(tj.Checked)
		{
			YX_sfsj=1;
		}
		else
		{
			YX_sfsj=0;
		}
		// Quotes in the name are doubled so the name stays a single SQL literal.
		string strsql ="select * from YX_UserRank where YX_Rankname='"+YX_fcnamestr.Replace("'","''")+"'";
		SqlDataReader dr=Exc_sql.Re_dr(strsql);
		if(dr.Read())
		{
			Response.Write("<script language=javascript>alert('此会员级别已经存在！');history.back();</script>");
			Response.End();
		}
		dr.Close();
		
		string YX_son="select max(YX_ID) from YX_UserRank ";

		// If the largest ID is 4, the new row gets 5, keeping IDs consecutive.
		YX_Nid=Exc_sql.YX_Execint(YX_son);
		string strdr1="insert into YX_UserRank (YX_Rankname,YX_Zk,YX_SJMoney,YX_SFSJ,YX_MaxMoney,YX_ID) values (@YX_Rankname,@YX_Zk,@YX_SJMoney,@YX_SFSJ,@YX_MaxMoney,@YX_ID)";
		Exc_sql.Open();
		SqlCommand mycom=new SqlCommand(strdr1,Exc_sql.con);
		mycom.Parameters.Add(new SqlParameter("@YX_Rankname",SqlDbType.VarChar,50));
		mycom.Parameters["@YX_Rankname"].Value=YX_fcnamestr;
		mycom.Parameters.Add(new SqlParameter("@YX_Zk",SqlDbType.Float));
		mycom.Parameters["@YX_Zk"].Value=YX_fcurlstr;
		mycom.Parameters.Add(new SqlParameter("@YX_SJMoney",SqlDbType.Float));
		mycom.Parameters["@YX_SJMoney"].Value=YX_fclxsstr;
		mycom.Parameters.Add(new SqlParameter("@YX_SFSJ",SqlDbType.Float));
		mycom.Parameters["@YX_SFSJ"].Value=YX_sfsj;
		mycom.Parameters.Add(new SqlParameter("@YX_MaxMoney",SqlDbType.Float));
		mycom.Parameters["@YX_MaxMoney"].Value=YX_fctelstr;
		mycom.Parameters.Add(new SqlParameter("@YX_ID",SqlDbType.Int));
		mycom.Parameters["@YX_ID"].Value=YX_Nid+1;
		mycom.ExecuteNonQuery();
		// A single input parameter, @Pro_DZ, carries the discount as text of up to 50 characters.
		ChangeHope.YX_sql.YX_ProceducreParameter[] addpar=new ChangeHope.YX_sql.YX_ProceducreParameter[1];
		addpar[0].L_dbtPType=SqlDbType.VarChar;
		addpar[0].L_iPSize=50;
		addpar[0].L_obPValue=YX_fcurlstr.ToString() ;
		addpar[0].L_pdDirection=ParameterDirection.Input;
		addpar[0].L_strPName="@Pro_DZ";

		Exc_sql.YX_PROCEDURE_NonQuery("UpProductDZ",addpar);
		Exc_sql.Close();
		Response.Write("<script>alert('操作成功！');location.href='YX_UserRank.aspx'</script>");	  
	}
	/// <summary>
	/// Saves the edit panel back to the row named by YX_MID. The duplicate-name check leaves out
	/// that row itself through YX_ID &lt;&gt;.
	/// </summary>
	protected void Button3_Click(object sender, System.EventArgs e)
	{
		string YX_MID=Request.QueryString["YX_MID"];
		int YX_sfsj=0;
		if(CheckBox1.Checked)
		{
			YX_sfsj=1;
		}
		string strsql ="select * from YX_UserRank where YX_Rankname='"+TextBox1.Text.Replace("'","''")+"'and YX_ID <>"+Convert.ToInt32(YX_MID);
		SqlDataReader dr=Exc_sql.Re_dr(strsql);
		if(dr.Read())
		{
			Response.Write("<script language=javascript>alert('此会员级别已经存在！');history.back();</script>");
			Response.End();
		}
		dr.Close();
		Exc_sql.Open();
		string strdr1="update YX_UserRank set YX_Rankname='"+ChangeHope_fc.newstr(TextBox1.Text)+"',YX_Zk="+Convert.ToDouble(TextBox2.Text)+",YX_SJMoney="+Convert.ToDouble(TextBox3.Text)+",YX_SFSJ="+YX_sfsj+",YX_MaxMoney="+Convert.ToDouble(TextBox4.Text)+" where YX_ID="+Convert.ToInt16(YX_MID);
		SqlCommand myComddr=new SqlCommand(strdr1,Exc_sql.con);
		myComddr.Parameters.Add(new SqlParameter("@YX_SFSJ",SqlDbType.SmallInt));
		myComddr.Parameters["@YX_SFSJ"].Value=YX_sfsj;
		myComddr.ExecuteNonQuery();
		Exc_sql.Close();
		ChangeHope_fc.Show_Msg("操作成功！","YX_UserRank.aspx");
	}
}
