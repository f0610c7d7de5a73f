<%@ Page Language="C#" AutoEventWireup="true" CodeFile="CheckUserEmail.aspx.cs" Inherits="Admin_YX_user_CheckUserEmail" %>
