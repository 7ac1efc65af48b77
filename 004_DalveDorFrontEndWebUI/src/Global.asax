<%@ Application Codebehind="Global.asax.cs" Inherits="DalveDor.FrontEnd.WebUI.MvcApplication" Language="C#" %>
