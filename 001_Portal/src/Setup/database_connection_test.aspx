<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.Setup.DatabaseConnectionTest" %>
